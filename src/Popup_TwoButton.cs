/*
 * Two-button confirm popup registered for PopupType.TwoButton. Build fills the title, message and
 * button labels from Popup.TwoButton data. Each button reports true or false through the data's
 * callback and then pops the popup stack.
 */
using UnityEngine;
using UnityEngine.Events;

public class Popup_TwoButton : PopupController
{
    public System.SerializableAttribute OnOff;

    public MultiLanguageLabel title;
    public MultiLanguageLabel content;
    public MultiLanguageLabel content_param;

    public MultiLanguageLabel firstbtn_txt;
    public MultiLanguageLabel secondbtn_txt;

    private Popup.TwoButton Data { get; set; }

    public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.TwoButton, this);
    }

    public override void Start()
    {
        base.Start();

    }

    public void OnClickOK()
    {
        // The callback runs before Pop, which may show the next queued popup.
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
        Data = data as Popup.TwoButton;

        if (title != null)
        {
            title.SetText(Data.Title);
        }

        if (content != null)
        {
            // With two parameters, both are passed as given; a lone first parameter is rendered
            // through content_param, and its displayed text is used instead.
            if (Data.S_Second_Param != null)
                content.SetText(Data.Message, Data.S_First_Param, Data.S_Second_Param);
            else if (Data.S_First_Param != null)
            {
                content_param.SetText(Data.S_First_Param);
                content.SetText(Data.Message,content_param.text);
            }
            else
                content.SetText(Data.Message);
        }

        if (firstbtn_txt != null)
        {
            firstbtn_txt.SetText(Data.FirstBtn_Txt);
        }

        if (secondbtn_txt != null)
        {
            secondbtn_txt.SetText(Data.SecondBtn_Txt);
        }

    }
}
