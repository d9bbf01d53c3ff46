/*
 * Shows a message popup with no buttons that closes itself: Build sets the message, starts the
 * assigned effect and pops the popup when the effect raises an Impact event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_NoButton : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel content;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel content;
	public Sfx anim_sfx;

	private Popup.NoButton Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.NoButton, this);
    }


	public override void Start()
    {
        base.Start();
    }

    public void OnClickOK()
    {
        Data.Callback(true);
        PopupManager.Instance.Pop();
    }

    public void OnClickCancel()
    {
    	Data.Callback(false);
        PopupManager.Instance.Pop();
    }

	public override void Build(PopupData data)
    {
        base.Build(data);
        Data = data as Popup.NoButton;
        if (content != null)
			content.SetText(Data.Message);

		// 연출 종료 후 자동 팝업 해제
		if(anim_sfx != null)
		{
			anim_sfx.StartSfx();

			// The handler is replaced on each Build rather than added to, and this auto-close pops
			// without calling the payload's Callback, so the caller gets no result from it.
			anim_sfx.eventCallback = (sfx, eventType, slotName) =>
			{
				if(eventType == SfxEventType.Impact) //임팩트 발생 시 팝업 해제
				{
					PopupManager.Instance.Pop();
				}
			};
		}

	}

}
