/*
 * Shows a server error code as a popup. Build picks a layout by code: EC_NOT_ENOUGH_MONETARY fills
 * the shortage group with gauge, quantity, currency sprite and message, while any other code shows
 * text looked up by code. The buttons report through the payload callback and pop; for a shortage
 * they also route to the shop, using the currency kind Build saved, so Build must run before any
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Protocols;

public class Popup_ErrorCode : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public ENET_ERRORCODE error_code;    		
	   	public MultiLanguageLabel default_content;
	   	public MultiLanguageLabel shortage_monetary_content;
	   	public Slider shortage_gage;
	   	public Image monetary_img;
	   	public MultiLanguageLabel content_first_param;
		public MultiLanguageLabel content_second_param;
		public Text qty;
		public string monetary_kind;
	}
	public OBJECTONOFF OnOff;

	[Header("Defualt")]
	public GameObject defualt_group;
	public MultiLanguageLabel default_content;

	[Header("ShortageMonetary")]
	public GameObject shortage_monetary_group;
	public MultiLanguageLabel shortage_monetary_content;
	public Slider shortage_gage;
	public Image monetary_img;
	public MultiLanguageLabel content_first_param;
	public MultiLanguageLabel content_second_param;
	public Text qty;
	public string monetary_kind;

	[HideInInspector]
	public ENET_ERRORCODE error_code;
	private Popup.ErrorCode Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.ErrorCode, this);
    }


	public override void Start()
    {
        base.Start();
    }

    public void OnClickOK()
    {
        Data.Callback(true);

        if (Data.Error_code.Equals(ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY) && UIManager.instance != null)
		{
			UiCtrl currentui = UIManager.instance.GetUi(UiId.UISectionShopManagement);

			// Outside the shop, the top bar's goldtap and cashtap flags are set, the current UI is
			// closed and the shop is opened; already in the shop, Show is called with 3 for "gold"
			// or 4 for "cash".
			if (!UIManager.instance.GetCurrUi().Equals(currentui))
			{
				if(monetary_kind == "gold")
				{
					UI_top.instance.goldtap = true;
					UI_top.instance.cashtap = false;
				}
				if(monetary_kind == "cash")
				{
					UI_top.instance.goldtap = false;
					UI_top.instance.cashtap = true;
				}
				UIManager.instance.GetCurrUi().Close();
				UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true);
			}
			else
			{
				UISectionShopManagement shop = UIManager.instance.GetUi(UiId.UISectionShopManagement) as UISectionShopManagement;

				if(monetary_kind == "gold")
				{
					shop.Show(3);
				}
				if(monetary_kind == "cash")
				{
					shop.Show(4);
				}
			}
		}

        PopupManager.Instance.Pop();
    }

    public void OnClickCancel()
    {
        Data.Callback(false);
        PopupManager.Instance.Pop();
    }

    /// <summary>
    /// This handler routes by the payload's Cur_ui rather than the current UI, and it uses the same
    /// settings as OnClickOK's gold case. It calls Pop before navigating. For the shop, it calls
    /// Show(3); otherwise it sets goldtap, closes that UI with NoResultClose and opens the shop.
    /// </summary>
    public void OnClickGoShop()
	{
		Data.Callback(true);

		PopupManager.Instance.Pop();
		
		UiCtrl ui   = UIManager.instance.GetUi(Data.Cur_ui);
		UISectionShopManagement shop = ui as UISectionShopManagement;
		if (Data.Cur_ui == UiId.UISectionShopManagement)
		{
			shop.Show(3);
		}
		else 
		{
			UI_top.instance.goldtap = true;
			ui.NoResultClose();
			UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true);			
		}
	}

	public override void Build(PopupData data)
    {
        base.Build(data);
        Data = data as Popup.ErrorCode;
        error_code = Data.Error_code;
		//컨텐츠 텍스트
        if (error_code == ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY)
        {
        	monetary_kind = Data.MonetaryKind;
        	defualt_group.SetActive(false);
        	shortage_monetary_group.SetActive(true);
        	shortage_gage.maxValue = Data.Gage_MaxValue;
	        shortage_gage.value = Data.Gage_Value;
	        if ( Data.S_Second_Param != null )
	        {
	        	content_first_param.SetText(Data.S_First_Param);
				content_second_param.SetText(Data.S_Second_Param);
	        	// Each parameter is set on its own label first, and that label's text, not the raw
	        	// string, is formatted into the message.
	        	shortage_monetary_content.SetText(Data.Message, content_first_param.text, content_second_param.text);	
	    	}
	        else if ( Data.S_First_Param != null )
	        {
				content_first_param.SetText(Data.S_First_Param);
				shortage_monetary_content.SetText(Data.Message, content_first_param.text);
			}
			else
				shortage_monetary_content.SetText(Data.Message);
			qty.text = Data.Qty;
        	monetary_img.sprite = Data.Monetary_Sprite;
        }
        else
        {
        	defualt_group.SetActive(true);
        	shortage_monetary_group.SetActive(false);

        	// The key is "EC_" plus the numeric code, e.g. a code of value 12 gives "EC_12". If no
        	// entry exists, the fallback concatenates the enum value itself, which gives its name
        	// rather than the number.
        	Language_systemInfo CustomData = DataManager.Instance.GetData<Language_systemInfo>("EC_" + (int)error_code);
        	if (CustomData != null)
				default_content.SetText(CustomData.language_id);
			else
				default_content.SetText("EC_" + error_code);
        }
	}

}
