/*
 * Drives one package entry in the shop list, which has a front face and a back face. The front
 * shows background art, a title, a price, reward slots and a countdown, and the back lists the
 * same rewards with slots that open an info popup. SetPackage stores the PackageProduct and its
 * end time, and Update, SettingPackageInfoBack and OnClickBackItemInfoBtn all read that stored
 * state later, so SetPackage must run first. Clicking the info button swaps the clip on
 * PackageGroup's Animation, plays it and polls with a coroutine until playback stops. A package
 * with no purchases left is grayed out and its buttons are disabled.
 */
using Network;
using Network.Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopPackageElement : DynamicScrollViewItem {

    [Header("Information")]
    public string shop_id;
    public Text price;
    public Image currency;
    public Image packageBg;
    public GameObject package_icon_bg;
    public Image hot_Img;
    public Image new_Img;
    public Image sale_Img;
    public Text sale_discount;

    /// <summary>
    /// Front-face reward slots; each PackageProduct item fills one slot in list order.
    /// </summary>
    public rewardElement[] rewardElement;
    /// <summary>
    /// Back-face reward slots; OnClickBackItemInfoBtn uses the same index for this array and for
    /// the product's item_list.
    /// </summary>
    public rewardElement[] rewardElement_Back;
    public Transform rewardGrid;
    public Text[] packageInfoBackRewardText;
    public UICustomButton packageInfoBtn;
    public Image soldOut;
    private int packageIdx;

    public MultiLanguageLabel packageTime;
    /// <summary>
    /// End time of the package as a timestamp, converted with TimeUtil.TimestampToLocalDateTime in
    /// the same way as the server clock so the two can be subtracted.
    /// </summary>
    public long packageToDt;
    public MultiLanguageLabel packageItemTitle;

    public GameObject packageRewardGroup;
    public GameObject packageRewardGroupBack;
    public GameObject packageBg_back;
    public Transform packageItem_img;

    /// <summary>
    /// Used as a scratch label: localized text is written into it and then read back from its text
    /// to build popup strings.
    /// </summary>
    public MultiLanguageLabel temp_package_get_text;

    [Header("Animation(Flip)")]
    private Animation temp;
    public GameObject PackageGroup;
    /// <summary>
    /// Two flip clips; SetPackage always selects index 1, so the first click after setup plays
    /// index 0 and each click after that alternates.
    /// </summary>
    public AnimationClip[] animPackageFlip;

    private PackageProduct _packageProduct;

    private UISectionShopManagement _uiShopMgr;
    private UILobby uiLobby;
    public Transform topGrid;
    public Transform middleGrid;
    public Transform bottomGrid;

    /// <summary>
    /// Looks up the shop section manager only if it is not already assigned, and caches the lobby
    /// singleton.
    /// </summary>
    protected override void Start()
    {
        if (_uiShopMgr == null)
        {
            _uiShopMgr = UIManager.instance.GetUi(UiId.UISectionShopManagement) as UISectionShopManagement;
        }
        uiLobby = UILobby.instance;
    }

    /// <summary>
    /// Runs every frame and rebuilds the countdown from the server clock and packageToDt. Days is
    /// the total day count, while Hours, Minutes and Seconds are the parts within a day. For
    /// example, 1 day 5 hours shows only the day text, 2 h 30 m shows hours followed by minutes,
    /// and 45 m 10 s shows minutes followed by seconds.
    /// </summary>
    private void Update()
    {
        DateTime now = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);
        // to
        DateTime toDt = TimeUtil.TimestampToLocalDateTime(packageToDt);
        TimeSpan toSpan = toDt - now;

        // Nothing is formatted when there is no label or when the label is inactive in the
        // hierarchy.
        if (packageTime != null && packageTime.gameObject.activeInHierarchy)
        {
            if (toSpan.Days > 0)
            {
                packageTime.SetText("Time_day", toSpan.Days);
                packageTime.text += "";
            }
            else if (toSpan.Hours > 0)
            {
                packageTime.SetText("Time_hour", toSpan.Hours);
                // SetText replaces the label text, so the hour text is saved first and then put in
                // front of the minute text.
                string hourText = packageTime.text;
                packageTime.SetText("Time_min", toSpan.Minutes);
                packageTime.text = hourText + packageTime.text;
            }
            else if (toSpan.Minutes > 0)
            {
                packageTime.SetText("Time_min", toSpan.Minutes);
                string minText = packageTime.text;
                packageTime.SetText("Time_sec", toSpan.Seconds);
                packageTime.text = minText + packageTime.text;
            }
            else if (toSpan.Seconds >= 0)
            {
                packageTime.SetText("Time_sec", toSpan.Seconds);
                packageTime.text += "";
            }
        }
    }

    /// <summary>
    /// Resets the entry to its front face on every call, because a recycled entry may have been
    /// left showing its back face.
    /// </summary>
    public void SetPackage(PackageProduct packageInfo)
    {
        PackageGroup.GetComponent<Animation>().clip = animPackageFlip[1];

        package_icon_bg.SetActive(true);
        packageBg.gameObject.SetActive(true);
        packageBg_back.SetActive(false);
        packageRewardGroup.SetActive(true);
        packageRewardGroupBack.SetActive(false);

        // Update reads this end time on every frame to build the countdown.
        packageToDt = packageInfo.to_dt;

        // Must be stored before SettingPackageInfoBack runs, since that method and the back-slot
        // popup read _packageProduct.
        _packageProduct = packageInfo;

        shop_id = packageInfo.shop_id;

        Predicate<Data_ShopInfo> pred = x => x.shop_id.Equals(shop_id);
        List<Data_ShopInfo> data = DataManager.Instance.GetDataTable<Data_ShopInfo>(pred);

        // Needs at least one Data_ShopInfo row for shop_id, or data[0] throws; with an empty
        // icon_res the background keeps its previous sprite.
        if (!string.IsNullOrEmpty(data[0].icon_res))
        {
            packageBg.sprite = Resources.Load<Sprite>(data[0].icon_res);
        }

        // Looks up the same shop row a second time, here only to take its name_code for the title.
        Data_ShopInfo _s = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(packageInfo.shop_id))[0];
        packageItemTitle.SetText(_s.name_code);

        price.text = (packageInfo.price).ToString("N0");

        // reward
        for (int i = 0; i < rewardElement.Length; i++)
        {
            if (i >= packageInfo.item_list.Count)
            {
                rewardElement[i].gameObject.SetActive(false);
            }
            else
            {
                rewardElement[i].gameObject.SetActive(true);
            }
        }

        Reward reward = null;
        // Items beyond the number of slots are not shown; each filled slot is moved under
        // rewardGrid before it is set up.
        for (int i = 0; i < packageInfo.item_list.Count; i++)
        {
            if (i < rewardElement.Length)
            {
                rewardElement[i].gameObject.transform.SetParent(rewardGrid);
                reward = new Reward(packageInfo.item_list[i].ctg, packageInfo.item_list[i].parts, packageInfo.item_list[i].reward_qty, packageInfo.item_list[i].item_id);
                rewardElement[i].Setup(reward);
            }
        }//end of for

        // back 보상 정보
        SettingPackageInfoBack();

        // A discount of zero or less hides the sale badge; otherwise the value is shown with a
        // percent sign, for example "20 %".
        if (packageInfo.sale_discount <= 0)
        {
            sale_Img.gameObject.SetActive(false);
        }
        else
        {
            sale_Img.gameObject.SetActive(true);
            sale_discount.text = (packageInfo.sale_discount).ToString("N0") + " %";
        }
        
        hot_Img.gameObject.SetActive(packageInfo.sale_hot);
        new_Img.gameObject.SetActive(packageInfo.sale_new);

        // Only "gold" and "cash" change the currency sprite; any other value leaves the previous
        // one.
        if (packageInfo.currency.Equals("gold"))
        {
            currency.sprite = SettingResources.rewardMonetary_gold;
        }
        else if (packageInfo.currency == "cash")
        {
            currency.sprite = SettingResources.rewardMonetary_cash;
        }
        
        // A sell_count of -1 counts as having stock whatever buy_count is; otherwise the entry is
        // available only while sell_count > buy_count. For example, sell_count 3 and buy_count 3
        // marks it sold out.
        if (packageInfo.sell_count > packageInfo.buy_count || packageInfo.sell_count == -1)
        {
            soldOut.gameObject.SetActive(false);

            // GetComponentsInChildren includes this object and only active children by default, so
            // children hidden right now (such as the back face or unused slots) are not reset
            // here.
            var allElement = this.gameObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allElement.Length; i++)
            {
                if (allElement[i].GetComponent<Image>() != null)
                {
                    allElement[i].GetComponent<Image>().material = null;
                }

                if (allElement[i].GetComponent<Text>() != null)
                {
                    allElement[i].GetComponent<Text>().material = null;
                }

                if (allElement[i].GetComponent<Button>() != null)
                {
                    allElement[i].GetComponent<Button>().enabled = true;
                }
            }
        }
        else
        {
            soldOut.gameObject.SetActive(true);

            var allElement = this.gameObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < allElement.Length; i++)
            {
                // The sold-out badge image is skipped so that it stays in color while everything
                // else uses the gray-scale material; Text components get gray with no exception.
                if (allElement[i].GetComponent<Image>() != null && allElement[i].gameObject != soldOut.gameObject)
                {
                    allElement[i].GetComponent<Image>().material = UILobby.instance.grayScale;
                }

                if (allElement[i].GetComponent<Text>() != null)
                {
                    allElement[i].GetComponent<Text>().material = UILobby.instance.grayScale;
                }

                // Disabling every Button also covers the info button, and
                // OnClickPackageInformationBtn checks the sold-out badge again as well.
                if (allElement[i].GetComponent<Button>() != null)
                {
                    allElement[i].GetComponent<Button>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Stores an index for this entry; despite its name, the method sets the value and returns
    /// nothing.
    /// </summary>
    public void GetIdx(int idx)
    {
        packageIdx = idx;
    }

    public void OnClickBuyBtn()
    {
    }

    public void OnClickPackageInformationBtn()
    {
        // Flipping is blocked while the sold-out badge is active in the hierarchy.
        if(soldOut.gameObject.activeInHierarchy)
        {
            return;
        }
        // Alternates between the two clips so that each click plays the flip opposite to the last
        // one.
        if (PackageGroup.GetComponent<Animation>().clip == animPackageFlip[0])
        {
            PackageGroup.GetComponent<Animation>().clip = animPackageFlip[1];
        }
        else
        {
            PackageGroup.GetComponent<Animation>().clip = animPackageFlip[0];
        }
        temp = PackageGroup.GetComponent<Animation>();
        temp.Play();

        // Starts polling for the end of the animation so that the button and the transforms can be
        // restored once it stops.
        StartCoroutine(WaitAnimPlay());
    }

    /// <summary>
    /// Waits until the end of the frame and checks the animation. While it still plays, the info
    /// button is disabled and a new copy of this coroutine is started, so polling goes on one frame
    /// at a time. Once it stops, the button is enabled again and the child under PackageGroup and
    /// packageItem_img get identity scale and rotation. If playback already ended at the first
    /// check, the button is never disabled.
    /// </summary>
    IEnumerator WaitAnimPlay()
    {
        yield return new WaitForEndOfFrame();

        if(!temp.isPlaying )
        {
            packageInfoBtn.enabled = true;
            PackageGroup.transform.GetChild(0).localScale = Vector3.one;
            PackageGroup.transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
            packageItem_img.localScale = Vector3.one;
            packageItem_img.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            packageInfoBtn.enabled = false;
            StartCoroutine(WaitAnimPlay());
        }
    }

    // 후면 슬롯 정보 셋팅
    public void SettingPackageInfoBack()
    {
        for (int i = 0; i < rewardElement_Back.Length; i++)
        {
            if (i >= _packageProduct.item_list.Count)
            {
                rewardElement_Back[i].gameObject.SetActive(false);
            }
            else
            {
                rewardElement_Back[i].gameObject.SetActive(true);
            }
        }

        Reward reward = null;
        for (int i = 0; i < _packageProduct.item_list.Count; i++)
        {
            if (i < rewardElement_Back.Length)
            {
                reward = new Reward(_packageProduct.item_list[i].ctg, _packageProduct.item_list[i].parts, _packageProduct.item_list[i].reward_qty, _packageProduct.item_list[i].item_id);
                rewardElement_Back[i].Setup(reward);
            }else
            {
                // Once the slots run out, no later item can be shown, so the loop stops.
                break;
            }
        }
    }

    /// <summary>
    /// slotNum must be a valid index both for rewardElement_Back and for _packageProduct.item_list.
    /// The popup reuses the slot's two background sprites and its icon sprite. The popup type and
    /// its data depend on the item's parts value, and any parts value with no case opens nothing.
    /// </summary>
    public void OnClickBackItemInfoBtn(int slotNum)
    {
        // Popup Info 변수ㄹ
        string T = null;
        Image BG_Out = rewardElement_Back[slotNum].rewardBg2;
        Image BG_In = rewardElement_Back[slotNum].rewardBg1;
        Image ICON = rewardElement_Back[slotNum].icon;

        string Cur_Qty = null;
        string Get_Qty = null;

        float Max_Value;
        float Cur_Value;

        // Defaults for an item the player does not own: level 1 and quantity 0, so the level table
        // is read at level 1.
        int t_lv = 1;
        int t_qty = 0;

        switch (_packageProduct.item_list[slotNum].parts)
        {
            case "character":
                // Looks up the player's owned copy of this character by id; if there is none, the
                // defaults above stay.
                CharacterInfo_Base t_char = GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(_packageProduct.item_list[slotNum].item_id));     //캐릭터의 정보를 가져와서
                if (t_char != null)
                {
                    t_lv = t_char.level;
                    t_qty = t_char.qty;
                }

                Data_CharacterInfo t_charInfo = DataManager.Instance.GetData<Data_CharacterInfo>(_packageProduct.item_list[slotNum].item_id);
                // With no data row for the item or for the level, the method returns and no popup
                // opens.
                if (t_charInfo == null)
                    return;

                Data_Character_levelInfo t_leveInfo = DataManager.Instance.GetData<Data_Character_levelInfo>(t_lv);
                if (t_leveInfo == null)
                    return;

                T = t_charInfo.char_name;
                // Formats the localized reward-quantity text in the scratch label, then copies its
                // text into Get_Qty.
                temp_package_get_text.SetText("UI_ItemGet", _packageProduct.item_list[slotNum].reward_qty);
                Get_Qty = temp_package_get_text.text;
                // A next_level of 0 marks the top level: the gauge is shown full at 1 of 1, and
                // the text reads "qty / MAX".
                if (t_leveInfo.next_level == 0)       //최대 레벨 일경우
                {
                    Cur_Qty = t_qty + " / " + "MAX";
                    Max_Value = 1;
                    Cur_Value = 1;
                }
                else                                                  // 최대 레벨이 아니라면
                {
                    // Below the top level, the gauge shows owned quantity against need_qty; for
                    // example, 12 owned and a need_qty of 30 gives "12 / 30" and a gauge at 12 of
                    // 30.
                    Cur_Qty = t_qty + " / " + t_leveInfo.need_qty;
                    Max_Value = t_leveInfo.need_qty;
                    Cur_Value = t_qty;
                }

                Popup.InfoShop popUpData = new Popup.InfoShop()
                {
                    Title = T,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Gage_MaxValue = Max_Value,
                    Gage_Value = Cur_Value,
                    Cur_Qty = Cur_Qty,
                    Get_Qty = Get_Qty,
                    Inc_value = 0.8f,
                };
                popUpData.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                // The popup is built first, given its callback, and only then pushed to
                // PopupManager.
                PopupManager.Instance.Push(popUpData, true);
                break;
            // The costume, body and head parts all share this branch and look in the player's
            // costume list and the costume tables.
            case "costume":
            case "body":
            case "head":
                Costume t_costume = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(_packageProduct.item_list[slotNum].item_id));    //코스튬의 정보를 가져와서
                if (t_costume != null)
                {
                    t_lv = t_costume.level;
                    t_qty = t_costume.qty;
                }

                Data_CostumeInfo t_costumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(_packageProduct.item_list[slotNum].item_id);
                if (t_costumeInfo == null)
                    return;

                Data_Costume_levelInfo t_costleveInfo = DataManager.Instance.GetData<Data_Costume_levelInfo>(t_lv);
                if (t_costleveInfo == null)
                {
                    return;
                }

                T = t_costumeInfo.costume_name;
                temp_package_get_text.SetText("UI_ItemGet", _packageProduct.item_list[slotNum].reward_qty);
                Get_Qty = temp_package_get_text.text;
                if (t_costleveInfo.next_level == 0)       //최대 레벨 일경우
                {
                    Cur_Qty = t_qty + " / " + "MAX";
                    Max_Value = 1;
                    Cur_Value = 1;
                }
                else                                                  // 최대 레벨이 아니라면
                {
                    Cur_Qty = t_qty + " / " + t_costleveInfo.need_qty;
                    Max_Value = t_costleveInfo.need_qty;
                    Cur_Value = t_qty;
                }

                Popup.InfoShop popUpData_2 = new Popup.InfoShop()
                {
                    Title = T,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Gage_MaxValue = Max_Value,
                    Gage_Value = Cur_Value,
                    Cur_Qty = Cur_Qty,
                    Get_Qty = Get_Qty,
                    Inc_value = 0.8f,
                };
                popUpData_2.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                PopupManager.Instance.Push(popUpData_2, true);
                break;
            // Same steps as the character branch, using the player's rackets and the racket info
            // table.
            case "racket":
                Racket t_racket = GameInstance.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(_packageProduct.item_list[slotNum].item_id));    //라켓의 정보를 가져와서
                if (t_racket != null)
                {
                    t_lv = t_racket.level;
                    t_qty = t_racket.qty;
                }

                Data_RacketInfo t_racketInfo = DataManager.Instance.GetData<Data_RacketInfo>(_packageProduct.item_list[slotNum].item_id);
                if (t_racketInfo == null)
                    return;

                Data_Costume_levelInfo t_racketleveInfo = DataManager.Instance.GetData<Data_Costume_levelInfo>(t_lv);
                if (t_racketleveInfo == null)
                {
                    return;
                }

                T = t_racketInfo.racket_name;
                temp_package_get_text.SetText("UI_ItemGet", _packageProduct.item_list[slotNum].reward_qty);
                Get_Qty = temp_package_get_text.text;
                if (t_racketleveInfo.next_level == 0)       //최대 레벨 일경우
                {
                    Cur_Qty = t_qty + " / " + "MAX";
                    Max_Value = 1;
                    Cur_Value = 1;
                }
                else                                                  // 최대 레벨이 아니라면
                {
                    Cur_Qty = t_qty + " / " + t_racketleveInfo.need_qty;
                    Max_Value = t_racketleveInfo.need_qty;
                    Cur_Value = t_qty;
                }

                Popup.InfoShop popUpData_3 = new Popup.InfoShop()
                {
                    Title = T,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Gage_MaxValue = Max_Value,
                    Gage_Value = Cur_Value,
                    Cur_Qty = Cur_Qty,
                    Get_Qty = Get_Qty,
                    Inc_value = 0.8f,
                };
                popUpData_3.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                PopupManager.Instance.Push(popUpData_3, true);
                break;
            // Same steps as the character branch, using the player's accessories and the accessory
            // tables.
            case "acc":
                Accessary t_acc = GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(_packageProduct.item_list[slotNum].item_id));    //악세서리의 정보를 가져와서
                if (t_acc != null)
                {
                    t_lv = t_acc.level;
                    t_qty = t_acc.qty;
                }

                Data_AccessaryInfo t_accInfo = DataManager.Instance.GetData<Data_AccessaryInfo>(_packageProduct.item_list[slotNum].item_id);
                if (t_accInfo == null)
                    return;

                Data_Accessary_levelInfo t_aceleveInfo = DataManager.Instance.GetData<Data_Accessary_levelInfo>(t_lv);
                if (t_aceleveInfo == null)
                {
                    return;
                }

                T = t_accInfo.accessary_name;
                temp_package_get_text.SetText("UI_ItemGet", _packageProduct.item_list[slotNum].reward_qty);
                Get_Qty = temp_package_get_text.text;
                if (t_aceleveInfo.next_level == 0)       //최대 레벨 일경우
                {
                    Cur_Qty = t_qty + " / " + "MAX";
                    Max_Value = 1;
                    Cur_Value = 1;
                }
                else                                                  // 최대 레벨이 아니라면
                {
                    Cur_Qty = t_qty + " / " + t_aceleveInfo.need_qty;
                    Max_Value = t_aceleveInfo.need_qty;
                    Cur_Value = t_qty;
                }

                Popup.InfoShop popUpData_4 = new Popup.InfoShop()
                {
                    Title = T,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Gage_MaxValue = Max_Value,
                    Gage_Value = Cur_Value,
                    Cur_Qty = Cur_Qty,
                    Get_Qty = Get_Qty,
                    Inc_value = 0.8f,
                };
                popUpData_4.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                PopupManager.Instance.Push(popUpData_4, true);
                break;
            // Gold and cash skip all lookups and show a fixed localized name and explanation,
            // without a gauge or quantity text.
            case "gold":
                Popup.InfoElement popUpdata_5 = new Popup.InfoElement()
                {
                    Title = "gold_name",
                    Message = "Gold_Explanation",
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Inc_value = 1f,
                };
                popUpdata_5.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                PopupManager.Instance.Push(popUpdata_5, true);
                break;
            case "cash":
                Popup.InfoElement popUpData_6 = new Popup.InfoElement()
                {
                    Title = "cash_name",
                    Message = "Cash_Explanation",
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = BG_Out.sprite,
                    BG_In = BG_In.sprite,
                    Icon = ICON.sprite,
                    Inc_value = 1f,
                };
                popUpData_6.Popup((ok) =>
                {
                    if (ok)
                    { }
                });
                PopupManager.Instance.Push(popUpData_6, true);
                break;
        }
    }
}
