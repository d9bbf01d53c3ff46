/*
 * Shows a one-button popup. Awake registers it under PopupType.OneButton, and Build fills the
 * title, message, button label and optional currency image from the payload. OK and Cancel report
 * true or false through the payload callback and then pop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_OneButton : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel title;    		
	    public MultiLanguageLabel content;    		
	    public MultiLanguageLabel content_param;    		
	    public MultiLanguageLabel firstbtn_txt;    		
	    public Image monetary;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel title;

	public MultiLanguageLabel content;

	public MultiLanguageLabel content_param;

	public MultiLanguageLabel firstbtn_txt;

	public Image monetary;

	private Popup.OneButton Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.OneButton, this);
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
        Data = data as Popup.OneButton;
        if (title != null)
            title.SetText(Data.Title);
        if (content != null)
        {
	        // With both parameters, the raw strings are formatted into the message; with only the
	        // first, it is set on content_param and that label's text is passed instead.
	        if ( Data.S_Second_Param != null )
	        {
	        	content.SetText(Data.Message, Data.S_First_Param, Data.S_Second_Param);	
	    	}
	        else if ( Data.S_First_Param != null )
	        {
				content_param.SetText(Data.S_First_Param);
				content.SetText(Data.Message, content_param.text);
			}
			else
				content.SetText(Data.Message);
	    }
	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);

		// monetary is toggled without a null check, so it must be assigned on the prefab even when
		// no currency sprite is ever shown.
		if (Data.Monetary == null)
		{
			monetary.gameObject.SetActive(false);
		}
	    else
	    {
	    	monetary.sprite = Data.Monetary;
        	monetary.gameObject.SetActive(true);
	    }
	}

}
