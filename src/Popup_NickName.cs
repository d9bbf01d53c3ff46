/*
 * Shows the nickname-change popup. Build fills the title, message, button label and an optional
 * currency image from the payload, and the buttons report true or false through the payload
 * callback before popping. Awake registers the controller under PopupType.NickName and hooks the
 * input field, so every edit is filtered through TextChanged, which strips characters matching its
 * pattern from the typed nickname.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class Popup_NickName : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel title;    		
	    public MultiLanguageLabel content;    		
	    public MultiLanguageLabel firstbtn_txt;    		
	    public Image monetary;   
	    public Text changNickName; 	 	
	    public InputField nick_inputField;		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel title;

	public MultiLanguageLabel content;

	public MultiLanguageLabel firstbtn_txt;

	public Image monetary;

	public Text changNickName;

	public InputField nick_inputField;

	private Popup.NickName Data { get; set; }

	/// <summary>
	/// Runs on every edit; writing text back raises onValueChanged again, which stops once nothing
	/// in the character class but Z is left.
	/// </summary>
	void TextChanged()
	{
		// The same character class serves the test and both replacements. When the text holds a Z,
		// matches equal to Z are kept and every other match is removed; otherwise every match is
		// removed, e.g. "ab!c" becomes "abc".
		if (Regex.IsMatch(nick_inputField.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]"))
		{
			if (Regex.IsMatch(nick_inputField.text, @"[Z]"))
			{
				nick_inputField.text = Regex.Replace(nick_inputField.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]", m => m.Value == "Z" ? m.Value : string.Empty);
			}
			else
			{
				nick_inputField.text = Regex.Replace(nick_inputField.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]", string.Empty);
			}
		}
	}

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.NickName, this);
		nick_inputField.onValueChanged.AddListener((string value) => TextChanged());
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
        Data = data as Popup.NickName;
        if (title != null)
            title.SetText(Data.Title);
        if (content != null)
        {
	        if ( Data.S_Second_Param != null )
	        {
	        	content.SetText(Data.Message, Data.S_First_Param, Data.S_Second_Param);	
	    	}
	        else if ( Data.S_First_Param != null )
				content.SetText(Data.Message, Data.S_First_Param);
			else
				content.SetText(Data.Message);
	    }
	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);

	    // The currency image is toggled by the payload sprite without checking the field, so
	    // monetary must be assigned on the prefab.
	    if (Data.Monetary != null)
		{
			monetary.gameObject.SetActive(true);
			monetary.sprite = Data.Monetary;
		}
		else 
			monetary.gameObject.SetActive(false);
	}

}
