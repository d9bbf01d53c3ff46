/*
 * Fills one shop list entry from a ProductBase, either as a random-draw product (SetGacha) or as a
 * gold product (SetGold). Both methods store the product and its kind, then find the Data_ShopInfo
 * row whose shop_id matches. From that row and the product they set the icon, the localized title,
 * the price, the quantity, the badges and the currency sprite. The two differ only in the
 * background sprite, the SHOP_ITEM_TYPE value stored and the order of the badge and currency
 * steps.
 */
using Network;
using Network.Packet;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopJewelyElement : DynamicScrollViewItem
{
    [Header("Image")]
    public Sprite gold_bg;
    public Sprite gach_bg;

    [Header("Common")]
    public string shop_id;
    public Image itemImg;
    public Image item_bg;
    public Text price;
    public Text qty;
    public MultiLanguageLabel title;
    public MultiLanguageLabel content;
    public Image currency;

    public Image sale_hot;
    public Image sale_new;
    public Image sale_Img;
    public Text sale_discount;

    public SHOP_ITEM_TYPE shopItemType;

    /// <summary>
    /// Holds whichever product was passed last to SetGacha or SetGold, so a reused entry always
    /// refers to its newest product.
    /// </summary>
    public ProductBase _tempProduct;
    public void SetGacha(ProductBase randomInfo)
    {
        _tempProduct = randomInfo;
        shopItemType = SHOP_ITEM_TYPE.RANDOM;
        shop_id = randomInfo.shop_id;

        // The predicate reads the shop_id field assigned just above, so that assignment has to
        // come before the lookup.
        Predicate<Data_ShopInfo> pred = x => x.shop_id.Equals(shop_id);
        List<Data_ShopInfo> data = DataManager.Instance.GetDataTable<Data_ShopInfo>(pred);

        // The data table must hold at least one row for this shop_id, or data[0] throws; with an
        // empty icon_res the image keeps the sprite it had before.
        if(!string.IsNullOrEmpty(data[0].icon_res))
        {
            itemImg.sprite = Resources.Load<Sprite>(data[0].icon_res);
        }

        item_bg.sprite = gach_bg;
        content.SetText("UI_ItemNum");
        title.SetText(data[0].name_code);
        price.text = randomInfo.price.ToString("N0");
        qty.text = randomInfo.qty.ToString("N0");

        sale_hot.gameObject.SetActive(randomInfo.sale_hot);
        sale_new.gameObject.SetActive(randomInfo.sale_new);

        // A discount of zero or less hides the sale badge; 15 shows as "15 %", and N0 adds group
        // separators to large values.
        if (randomInfo.sale_discount <= 0)
        {
            sale_Img.gameObject.SetActive(false);
        }
        else
        {
            sale_Img.gameObject.SetActive(true);
            sale_discount.text = (randomInfo.sale_discount).ToString("N0") + " %";
        }

        // Only "gold" and "cash" change the currency sprite; any other value leaves the previous
        // sprite in place.
        if (randomInfo.currency.Equals("gold"))
        {
            currency.sprite = SettingResources.rewardMonetary_gold;
        }
        else if (randomInfo.currency == "cash")
        {
            currency.sprite = SettingResources.rewardMonetary_cash;
        }
    }

    /// <summary>
    /// Same steps as SetGacha, but it uses gold_bg and records SHOP_ITEM_TYPE.GOLD.
    /// </summary>
    public void SetGold(ProductBase goldInfo)
    {
        _tempProduct = goldInfo;
        shopItemType = SHOP_ITEM_TYPE.GOLD;
        shop_id = goldInfo.shop_id;

        Predicate<Data_ShopInfo> pred = x => x.shop_id.Equals(shop_id);
        List<Data_ShopInfo> data = DataManager.Instance.GetDataTable<Data_ShopInfo>(pred);

        if (!string.IsNullOrEmpty(data[0].icon_res))
        {
            itemImg.sprite = Resources.Load<Sprite>(data[0].icon_res);
        }

        item_bg.sprite = gold_bg;
        content.SetText("UI_ItemNum");
        title.SetText(data[0].name_code);
        price.text = goldInfo.price.ToString("N0");
        qty.text = goldInfo.qty.ToString("N0");

        if (goldInfo.currency.Equals("gold"))
        {
            currency.sprite = SettingResources.rewardMonetary_gold;
        }
        else if (goldInfo.currency == "cash")
        {
            currency.sprite = SettingResources.rewardMonetary_cash;
        }

        sale_hot.gameObject.SetActive(goldInfo.sale_hot);
        sale_new.gameObject.SetActive(goldInfo.sale_new);

        if (goldInfo.sale_discount <= 0)
        {
            sale_Img.gameObject.SetActive(false);
        }
        else
        {
            sale_Img.gameObject.SetActive(true);
            sale_discount.text = (goldInfo.sale_discount).ToString("N0") + " %";
        }
    }
}
