/*
 * Shows an information popup for an element. Build fills the title, message, button label and icon
 * from the payload. It shows or hides the two backgrounds and the currency image by whether the
 * payload has their sprites. The buttons report true or false through the payload callback and
 * then pop; Awake registers the controller under PopupType.InfoElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_InfoElement : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel title;    		
	    public MultiLanguageLabel content;    		
	    public MultiLanguageLabel content_param;    		
	    public MultiLanguageLabel firstbtn_txt;    		
	    public Image BG_Out;    		
	    public Image BG_In;    		
	    public Image Icon;    		
	    public Image monetary;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel title;

	public MultiLanguageLabel content;

	public MultiLanguageLabel content_param;

	public MultiLanguageLabel firstbtn_txt;

	public Image BG_Out;

	public Image BG_In;

	public Image Icon;

	public Image monetary;

	[HideInInspector]  
	public float inc_value = 0;

	private Popup.InfoElement Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.InfoElement, this);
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
        Data = data as Popup.InfoElement;
        if (title != null)
            title.SetText(Data.Title);
        if (content != null)
        {
	        if ( Data.S_Second_Param != null )
	        {
	        	content.SetText(Data.Message, Data.S_First_Param, Data.S_Second_Param);	
	    	}
	        else if ( Data.S_First_Param != null )
	        {
	        	// With only a first parameter, it is set on content_param and that label's text is
	        	// formatted into the message; with a second parameter, both raw strings go in
	        	// directly.
	        	content_param.SetText(Data.S_First_Param);
				content.SetText(Data.Message, content_param.text);
			}
			else
				content.SetText(Data.Message);
	    }
	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);
	    // Backgrounds and the currency image are toggled by the payload, not by whether the Image
	    // field is assigned, so these fields must be set on the prefab.
	    if (Data.BG_Out != null)
		{
			BG_Out.sprite = Data.BG_Out;
			BG_Out.gameObject.SetActive(true);
		}
		else
			BG_Out.gameObject.SetActive(false);
		if (Data.BG_In != null)
		{
			BG_In.sprite = Data.BG_In;
			BG_In.gameObject.SetActive(true);
		}
		else
			BG_In.gameObject.SetActive(false);
	    if (Icon != null)
		{
			Icon.sprite = Data.Icon;
			
			// Any nonzero Inc_value only resets the icon to scale 1; with 0, the icon keeps
			// whatever scale it already had, e.g. from an earlier Build.
			if (Data.Inc_value != 0)
			{
				Icon.transform.localScale = Vector3.one;
			}
		}	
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
