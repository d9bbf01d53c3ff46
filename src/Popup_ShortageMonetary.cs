/*
 * Popup shown when a currency runs short. Build fills the title, message, gauge, quantity, button
 * labels and currency icon from Popup.ShortageMonetary data. Both buttons report their choice
 * through the data's callback and then pop the stack. OK also sends the player to the shop, or to
 * its gold or cash tab. The popup registers itself for PopupType.ShortageMonetary in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Popup_ShortageMonetary : PopupController
{
    public System.SerializableAttribute OnOff;

    public MultiLanguageLabel title;
    public MultiLanguageLabel title_Param;
    public MultiLanguageLabel content;
    public MultiLanguageLabel content_Param;

    public MultiLanguageLabel firstbtn_txt;
    public MultiLanguageLabel secondbtn_txt;

    public Text cur_qty;
    public Slider gage;
    public Image monetary_sprite;

    /// <summary>
    /// Set from the data in Build; only "gold" and "cash" change where OK navigates.
    /// </summary>
    public string monetary_kind;

    private Popup.ShortageMonetary Data { get; set; }
    
    public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.ShortageMonetary, this);
    }

    public override void Start()
    {
        base.Start();

    }

    public void OnClickOK()
    {
        Data.Callback(true);

        if (UIManager.instance != null)
        {
            var shop_mgmt = UIManager.instance.GetUi(UiId.UISectionShopManagement);

            // Outside the shop, the matching UI_top tab flag is set before the shop opens; any
            // other monetary_kind leaves both flags unchanged.
            if (!UIManager.instance.GetCurrUi().Equals(shop_mgmt))
            {
                // 상점이 아닐 경우 닫고 상점으로 이동
                if (monetary_kind == "gold")
                {
                    UI_top.instance.goldtap = true;
                    UI_top.instance.cashtap = false;
                }

                if (monetary_kind == "cash")
                {
                    UI_top.instance.goldtap = false;
                    UI_top.instance.cashtap = true;
                }

                UIManager.instance.GetCurrUi().Close();
                UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
            }
            else
            {
                // 상점일 경우 금이나 캐쉬상점으로 이동
                var shop = UIManager.instance.GetUi(UiId.UISectionShopManagement) as UISectionShopManagement;

                // Inside the shop, the tab is chosen directly: 3 for gold, 4 for cash.
                if (monetary_kind == "gold")
                    shop.Show(3);

                if (monetary_kind == "cash")
                    shop.Show(4);
            }
        }

        // The pop runs even when UIManager is absent, so the popup still closes.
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
        // Data of another type makes Data null, and the first member access below throws.
        Data = data as Popup.ShortageMonetary;
        
        if (title != null)
        {
            // With a title parameter, title_Param renders it first, and the text that label then
            // shows becomes the argument to the title format.
            if(Data.Title_Param != null)
            {
                title_Param.SetText(Data.Title_Param);
                title.SetText(Data.Title, title_Param.text);
            }
            else
                title.SetText(Data.Title);
        }

        monetary_kind = Data.MonetaryKind;

        if (content != null)
        {
            // With two parameters, the first is passed as given and the second goes through
            // content_Param; with only the first, it is passed as given.
            if (Data.S_Second_Param != null)
            {
                content_Param.SetText(Data.S_Second_Param);
                content.SetText(Data.Message, Data.S_First_Param, content_Param.text);
            }
            else if (Data.S_First_Param != null)
                content.SetText(Data.Message, Data.S_First_Param);
            else
                content.SetText(Data.Message);
        }

        // maxValue is set before value so that the slider does not clamp the new value to the old
        // maximum.
        if(gage != null)
        {
            gage.maxValue = Data.Gage_MaxValue;
            gage.value = Data.Gage_Value;
        }

        if (cur_qty != null)
        {
            cur_qty.text = Data.Qty.ToString();
        }

        if (firstbtn_txt != null)
        {
            firstbtn_txt.SetText(Data.FirstBtn_Txt);
        }

        if (secondbtn_txt != null)
        {
            secondbtn_txt.SetText(Data.SecondBtn_Txt);
        }

        if (monetary_sprite != null)
        {
            monetary_sprite.sprite = Data.Monetary_Sprite;
        }
    }
}
