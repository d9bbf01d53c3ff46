/*
 * Shows the two-button popup registered under PopupType.QuitButton. Build fills the title, message
 * and both button labels from the payload. The OK button reports true and the Cancel button
 * reports false through the payload callback, and each then pops the popup.
 */
using UnityEngine;

public class Popup_Quit : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel title;    		
	    public MultiLanguageLabel content;    		
	    public MultiLanguageLabel content_param;
	    public MultiLanguageLabel firstbtn_txt;    		
	    public MultiLanguageLabel secondbtn_txt;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel title;

	public MultiLanguageLabel content;

	public MultiLanguageLabel content_param;

	public MultiLanguageLabel firstbtn_txt;

	public MultiLanguageLabel secondbtn_txt;

	private Popup.QuitButton Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.QuitButton, this);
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
        Data = data as Popup.QuitButton;
        if (title != null)
            title.SetText(Data.Title);
        if (content != null)
        {
	        // With both parameters, the raw strings are formatted into the message; with only the
	        // first, it goes through content_param and that label's text is used; with neither,
	        // Message is set alone.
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
	    // Button labels are optional and skipped when unassigned.
	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);
	    if (secondbtn_txt != null)
			secondbtn_txt.SetText(Data.SecondBtn_Txt);
	}

}
