/*
 * Fills one cash-shop product row from a store product and its shop table row found by iap_id,
 * showing the price string exactly as the caller passes it. Each widget is null-checked before
 * use, so a prefab can leave any of them out.
 */
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIShopCashElement : DynamicScrollViewItem
{
    [Header("element info")]
    public Image item_bg;
    public Image item_icon;
    public Text price;
    public Text qty;
    public MultiLanguageLabel title;
    public MultiLanguageLabel content;

    //할인여부
    public Image currency;
    public Image sale_hot;
    public Image sale_new;



    //할인정보
    public Image sale_Img;
    public Text sale_discount;

    public void SetCash(string price_string, ProductBase cashProduct)
    {
        Data_ShopInfo data_ShopInfo = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.iap_id.Equals(cashProduct.iap_id));
        // Without a table row nothing is set, and the widgets keep their earlier values.
        if (data_ShopInfo == null) { return; }

        //가격가져오기
        if (price != null)
        {
            price.text = price_string;
        }

        if (item_icon != null)
        {
            item_icon.sprite = Resources.Load<Sprite>(data_ShopInfo.icon_res);
        }

        if (qty != null)
        {
            qty.text = data_ShopInfo.config_qty.ToString();
        }

        if (title != null)
        {
            title.SetText(data_ShopInfo.name_code);
        }

        if (content != null)
        {
            content.SetText("UI_ItemNum");
        }

        if (currency != null)
        {
            // The currency icon is always hidden for cash products.
            currency.gameObject.SetActive(false);
        }

        //최신아이템인가
        if (sale_hot != null)
        {
            sale_hot.gameObject.SetActive(cashProduct.sale_hot);
        }

        if (sale_new != null)
        {
            sale_new.gameObject.SetActive(cashProduct.sale_new);
        }

        //할인적용됐는지
        if (cashProduct.sale_discount <= 0)
        {
            // A discount of zero or less hides the badge and leaves the discount text unchanged.
            if (sale_Img != null) { sale_Img.gameObject.SetActive(false); }
        }
        else
        {
            if (sale_Img != null) { sale_Img.gameObject.SetActive(true); }
            if (sale_discount != null)
            {
                // N0 formats with no decimals, e.g. a discount of 15 displays "15 %".
                sale_discount.text = cashProduct.sale_discount.ToString("N0") + " %";
            }
        }
    }
}
