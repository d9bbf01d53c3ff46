/*
 * Shows a shop item information popup. Build writes the payload's title, gauge range and value,
 * current and gained quantities, button label and sprites into whichever UI elements are assigned.
 * The buttons report true or false through the payload callback and then pop; Awake registers the
 * controller under PopupType.InfoShop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_InfoShop : PopupController
{
	[System.Serializable]
	public class OBJECTONOFF
	{
	    public MultiLanguageLabel title;    		
	    public Slider gage;    		
	    public Text cur_qty;    		
	    public Text get_qty;    		
	    public MultiLanguageLabel firstbtn_txt;    		
	    public Image BG_Out;    		
	    public Image BG_In;    		
	    public Image Icon;    		
	    public Image monetary;    		
	}
	public OBJECTONOFF OnOff;

	public MultiLanguageLabel title;

	public Slider gage;

	public Text cur_qty;

	public Text get_qty;

	public MultiLanguageLabel firstbtn_txt;

	public Image BG_Out;

	public Image BG_In;

	public Image Icon;

	public Image monetary;

	[HideInInspector]
	public float inc_value = 0;

	private Popup.InfoShop Data { get; set; }

	public override void Awake()
    {
        base.Awake();
        PopupManager.Instance.Regist(PopupType.InfoShop, this);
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
        Data = data as Popup.InfoShop;
        //타이틀
        if (title != null)
            title.SetText(Data.Title);
	    if (gage != null)
	    {
        	// Slider clamps value into its range, so maxValue is set first; in the other order, a
        	// value above the old maximum would be cut down.
        	gage.maxValue = Data.Gage_MaxValue;
	        gage.value = Data.Gage_Value;
	    }
	    if (cur_qty != null)
            cur_qty.text = Data.Cur_Qty.ToString();
	    if (get_qty != null)
            get_qty.text = Data.Get_Qty.ToString();

 	    if (firstbtn_txt != null)
			firstbtn_txt.SetText(Data.FirstBtn_Txt);
	    if (BG_Out != null)
			BG_Out.sprite = Data.BG_Out;
		if (BG_In != null)
			BG_In.sprite = Data.BG_In;
		if (Icon != null)
		{
			Icon.sprite = Data.Icon;
			
			// Scaling is relative to the sprite's native size: Inc_value 2 sets native size and
			// then doubles it, while 0 keeps the icon's current size and scale.
			if (Data.Inc_value != 0)
			{
				Icon.SetNativeSize();
				Icon.transform.localScale = Vector3.one * Data.Inc_value;
			}
		}
		if (monetary != null)
		{
		    if (Data.Monetary == null)
			{
				monetary.gameObject.SetActive(false);
			}
		    else
		    {
	        	monetary.gameObject.SetActive(true);
		    	monetary.sprite = Data.Monetary;
		    }
	    }
	}

}
