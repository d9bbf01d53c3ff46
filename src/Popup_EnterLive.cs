/*
 * Shows the enter-live popup. Awake registers the controller with PopupManager under
 * PopupType.EnterLive. Build copies the payload's message, price, entry count and button labels
 * into whichever labels are assigned. The two buttons report true or false through the payload's
 * callback, then call Pop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_EnterLive : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel content;    	
	    public Text price;    		
	    public MultiLanguageLabel firstbtn_txt;    		
	    public Text enterCount;    		
	    public MultiLanguageLabel secondbtn_txt;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel content;

	public Text price;

	public MultiLanguageLabel firstbtn_txt;

	public Text enterCount;

	public MultiLanguageLabel secondbtn_txt;

	private Popup.EnterLive Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.EnterLive, this);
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
        Data = data as Popup.EnterLive;
        if (content != null)
        {
	        // The parameters are checked from the second down: when a second parameter is present,
	        // both are passed, so the first is passed as is even if it is null.
	        if ( Data.S_Second_Param != null )
	        {
	        	content.SetText(Data.Message, Data.S_First_Param, Data.S_Second_Param);	
	    	}
	        else if ( Data.S_First_Param != null )
				content.SetText(Data.Message, Data.S_First_Param);
			else
				content.SetText(Data.Message);
	    }
	    // Each element is optional; an unassigned label is skipped rather than failing.
	    if (price != null)
            price.text = Data.Price;
	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);
	    if (enterCount != null)
            enterCount.text = Data.EnterCount_Txt;
			
	    if (secondbtn_txt != null)
			secondbtn_txt.SetText(Data.SecondBtn_Txt);
	}

}
