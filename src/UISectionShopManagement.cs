/*
 * Runs a tabbed shop section whose five tab buttons switch between a special page (one limited
 * package and the daily items, each with a countdown), random boxes, packages, gold products and
 * real-money cash products. Product data lives in the shared GameInstance.shopInfo, which is
 * fetched through ShopAllList only when its daily list is empty, and is joined to Data_ShopInfo
 * table rows by shop_id. Every purchase compares a UI_top balance with the price, shows a shortage
 * or a confirm popup, saves balances into pre_gold/pre_cash, sends the request, and then shows an
 * upgrade or error popup or refreshes rewards and sold-out visuals. Each tab handler first calls
 * initializationGroup, so only one group shows at a time.
 */
using Network;
using Network.Packet;
using Network.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Purchasing;

public class UISectionShopManagement : UISectionBase
{
    /// <summary>
    /// Background switcher, found in the scene on the first enable and reused on later enables.
    /// </summary>
    private UI_SectionBgChang ui_sectionBgChange;

    /// <summary>
    /// Buy and sell counts of the daily products, copied from today_product_list by index; each
    /// array has four entries, one per daily slot.
    /// </summary>
    private int[] todayBuy_count = new int[4];
    private int[] todaySell_count = new int[4];

    public MultiLanguageLabel temp_package_get_text;
    /// <summary>
    /// Root of the visible shop content. It is hidden on enable and disable, shown once data is
    /// ready, and hidden while a random box show runs.
    /// </summary>
    public GameObject shop_enable;

    /// <summary>
    /// Scene references for the random box show. SettingRandomBoxElement copies them from
    /// Char_Position, and they are handed to each Show_RandomBox instance.
    /// </summary>
    [Header("For _randomBoxShow")]
    private GameObject mainCam_Pos;
    private Sfx randomBox_show;
    private Animation truck;
    private GameObject top_UI;
    /// <summary>
    /// Box objects indexed by product grade minus one; OnElementSelect hides all of them before it
    /// picks one.
    /// </summary>
    private List<GameObject> random_boxs;
    [HideInInspector]
    public GameObject skip_btn;

    [Header("Toggle")]
    public MultiLanguageLabel[] toggleText;

    /// <summary>
    /// Content groups, one per kind of page. initializationGroup hides all four, and the random box
    /// and gold tabs share GoldJewelyGroup.
    /// </summary>
    [Header("Group")]
    public GameObject specialGroup;
    public GameObject PackageGroup;
    public GameObject GoldJewelyGroup; //with _iapList,_itemList
    public GameObject cash_group;// with _itemList2

    /// <summary>
    /// Scroll lists. scrollView_GachaGold serves both the random box tab and the gold tab, and the
    /// update callback passed to Init decides which list fills it.
    /// </summary>
    [Header("DynamicScrollView")]
    public DynamicScrollView scrollView_GachaGold;
    public DynamicScrollView scrollView_Package;
    public DynamicScrollView scrollView_Cash;

    //CommonProduct
    [Header("CommonProduct_Info")]
    public Sprite[] monetorySprite;

    //LimitedProduct
    [Header("LimitedProduct_Info")]
    public GameObject LimitedRootProd;
    public MultiLanguageLabel limited_product_title;
    public GameObject limited_bg;
    public Image shop_BG;
    public Image shop_BGBack;

    /// <summary>
    /// Counts of the limited product as last read by LimitedShopList; the product counts as sold
    /// out when sell_count is not above buy_count.
    /// </summary>
    private int buy_count = 0;
    private int sell_count = 0;

    /// <summary>
    /// Heading of the limited card. Count suffixes such as ( 1 / 5 ) are added to its existing
    /// text.
    /// </summary>
    public MultiLanguageLabel all_count;
    public Text price;
    public Image sale_hot;
    public Image sale_new;
    public Image currency;
    public Text sale_discount;
    public Image sale_tap;

    public Image soldOut;
    public Text soldOutText;

    /// <summary>
    /// Front-face reward slots are parented to rewardGrid. The _Back arrays feed the flipped
    /// information face that SettingLimitedInfoBack fills. The number of slots limits how many
    /// package items can be shown.
    /// </summary>
    public Transform rewardGrid;
    public Transform rewardGrid_Back;
    public Transform[] rewardImg;
    public Transform[] rewardImg_Back;
    public Button limitedInfoBtn;
    public Text[] limitedInfoBackRewardText;

    public MultiLanguageLabel limitedTime;
    /// <summary>
    /// End timestamp of the limited product, converted by TimeUtil in OnUpdate. It keeps its
    /// default until LimitedShopList assigns it.
    /// </summary>
    public long limitedToDt;

    /// <summary>
    /// temp holds the Animation of LimitedGroup that WaitAnimPlay polls. animLimitedFlip supplies
    /// the two flip clips, and whichever clip is assigned records the card's current face.
    /// </summary>
    [Header("Animation(Flip)")]
    private Animation temp;
    public GameObject LimitedGroup;
    public AnimationClip[] animLimitedFlip;

    //TodayProduct
    [Header("TodayProduct_Info")]
    public GameObject[] todayRootProd;
    public Image[] todayShop_BG;

    /// <summary>
    /// Daily slot arrays are all indexed by position in today_product_list, so slot i always shows
    /// product i.
    /// </summary>
    public Text[] todayPrice;
    public Image[] todayCurrency;
    public Image[] todaySoldOut;
    public Text[] todaySoldOutText;

    public Image[] todayItemImg;
    public MultiLanguageLabel[] todayItemLabel;

    public Image[] today_hot_img;
    public Image[] today_new_img;
    public Image[] today_sale_img;
    public Text[] today_sale_discount;

    public MultiLanguageLabel todayTime;
    /// <summary>
    /// End timestamp shared by every daily slot; it is taken from the first daily product.
    /// </summary>
    public long todayToDt;

    [Header("shop open")]
    public GameObject shop_open_group;
    /// <summary>
    /// Parent for spawned random box shows. OnInit finds it once, by the scene object name Show.
    /// </summary>
    private Transform show_object;
    public GameObject show_randombox;
    public Transform topGrid; // temp
    public Transform middleGrid; // temp
    public Transform bottomGrid; // temp

    /// <summary>
    /// Tab label colours: yellow with an outline for the selected tab, brown without an outline for
    /// the others.
    /// </summary>
    private Color _myYellow = new Color(1f, 231f / 255f, 69f / 255f);
    private Color _myBrown = new Color(125f / 255f, 81f / 255f, 42f / 255f);

    [Header("Sprite")]
    [Header("Camera Move")]
    public Sprite default_img;
    public Sprite select_img;
    /// <summary>
    /// Progress text built by OnClickBuyTodayBtn, such as 7 / 10 or 7 / MAX, and passed to its
    /// popup as Cur_Qty.
    /// </summary>
    private string _showCurrentNum = null;

    /// <summary>
    /// Slide-menu animation. menu_anims[0] and menu_anims[1] are the two directions, and the
    /// assigned clip records which one ran last.
    /// </summary>
    public Animation menu_sfx;
    public AnimationClip[] menu_anims;


    public UISectionShopManagement()
    {
    }
    /// <summary>
    /// Copies the random box scene references from Char_Position.instance. Only fields that are
    /// still null are filled, so repeated calls keep values already set.
    /// </summary>
    void SettingRandomBoxElement()
    {
        if (mainCam_Pos == null)
        {
            mainCam_Pos = Char_Position.instance.mainCam_Pos;
        }

        if (randomBox_show == null)
        {
            randomBox_show = Char_Position.instance.randomBox_show;
        }
        if (truck == null)
        {
            truck = Char_Position.instance.truck;
        }

        if (top_UI == null)
        {
            top_UI = Char_Position.instance.top_UI;
        }

        if (random_boxs == null)
        {
            random_boxs = Char_Position.instance.random_boxs;
        }

        if (skip_btn == null)
        {
            skip_btn = Char_Position.instance.skip_btn;
        }
    }
    /// <summary>
    /// Prepares the section. It caches scene references, runs the base init and Clear, paints every
    /// tab as unselected, and registers the five tabs in index order. It then opens a tab if daily
    /// data is already loaded, or requests the data. Registration order matters, because each
    /// callback styles buttons[n] with the n it was registered at.
    /// </summary>
    protected override void OnInit()
    {
        // Requires an active scene object named Show when the section first initialises.
        if (show_object == null)
            show_object = GameObject.Find("Show").transform;

        SettingRandomBoxElement();

        base.OnInit();
        Clear();

        // Every tab starts with the unselected look. The selected look is applied only by the
        // state callback of the tab that turns on.
        ArrayUtil.ForEach(buttons, (s) =>
        {
            // 아직 선택 안된 상태.
            s.button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
            s.button.GetComponentInChildren<CustomOutline>().enabled = false;
            s.button.GetComponent<Image>().sprite = default_img;
        });

        // 스페셜
        int i = 0;
        // Tab 0, the special page. When it turns on, it first triggers the out-game guide for this
        // UI and then fills the page. Each callback turns the incoming State into a bool by
        // comparing it with State.Enable.
        Setup(i++, "Special_btn", State.Enable, (state) =>
        {
            var isOn = state == State.Enable ? true : false;

            if (isOn)
            {
                UiCtrl uiCtrl = UIManager.instance.GetUi(UiId.UISectionShopManagement);

                OutGameGuideManager.instance.OnGameGuide(uiCtrl, null);

                OnSpecialToggleClick(isOn);
                // The selected look uses yellow text, an enabled outline and select_img. The else
                // branch restores brown text, no outline and default_img.
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = true;
                buttons[0].button.GetComponent<Image>().sprite = select_img;

            }
            else
            {
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = false;
                buttons[0].button.GetComponent<Image>().sprite = default_img;
            }
        });

        //언리얼 가챠, 캐릭터 선물상자
        Setup(i++, "Gacha_btn", State.Enable, (state) =>
        {
            // Tab 1, random boxes. Styling runs before the list is filled, which is the reverse of
            // tab 0.
            var isOn = state == State.Enable ? true : false;
            if (isOn)
            {
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = true;
                buttons[1].button.GetComponent<Image>().sprite = select_img;

                OnGachaToggleClick(isOn);
            }
            else
            {
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = false;
                buttons[1].button.GetComponent<Image>().sprite = default_img;
            }
        });

        // 패키지
        Setup(i++, "Packge_btn", State.Enable, (state) =>
        {
            // Tab 2, packages. Index 2 has to match the buttons[2] entry styled inside the
            // callback.
            var isOn = state == State.Enable ? true : false;
            if (isOn)
            {
                buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = true;
                buttons[2].button.GetComponent<Image>().sprite = select_img;
                OnPackageToggleClick(isOn);
            }
            else
            {
                buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
                buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = false;
                buttons[2].button.GetComponent<Image>().sprite = default_img;
            }
        });

        // 골드
        Setup(i++, "Gold_btn", State.Enable, (state) =>
        {
            // Tab 3, gold. This is the tab that Show(3) opens below.
            var isOn = state == State.Enable ? true : false;
            if (isOn)
            {
                buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = true;
                buttons[3].button.GetComponent<Image>().sprite = select_img;
                OnGoldToggleClick(isOn);
            }
            else
            {
                buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
                buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = false;
                buttons[3].button.GetComponent<Image>().sprite = default_img;
            }
        });

        // 캐시
        Setup(i++, "Cash_btn", State.Enable, (state) =>
        {
            // Tab 4, cash. This is the tab that Show(4) opens below.
            var isOn = state == State.Enable ? true : false;
            if (isOn)
            {
                buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = true;
                buttons[4].button.GetComponent<Image>().sprite = select_img;

                OnCashToggleClick(isOn);
            }
            else
            {
                buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myBrown;
                buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = false;
                buttons[4].button.GetComponent<Image>().sprite = default_img;
            }
        });

        // Daily data is already cached. The tab requested by a UI_top flag opens, and that flag is
        // cleared so the next open defaults to tab 0. Gold wins when both flags are set. Example:
        // cashtap true and goldtap false opens tab 4 and resets cashtap.
        if (Singleton<GameInstance>.instance.shopInfo.today_product_list.Count > 0)
        {
            shop_enable.SetActive(true);
            if (UI_top.instance.goldtap)
            {
                Show(3);// 골드창
                UI_top.instance.goldtap = false;
            }
            else if (UI_top.instance.cashtap)
            {
                Show(4);// 캐쉬창
                UI_top.instance.cashtap = false;
            }
            else
            {
                Show(0);
            }
        }
        else
        {
            // No daily products are cached yet, so the shop lists are fetched; ReceiveShopAllList
            // opens a tab when the request succeeds.
            ReceiveShopAllList();

        }
    }

    /// <summary>
    /// Runs each time the section becomes visible. It adjusts the top bar for the guide, hides shop
    /// content, turns on post-processing, swaps the section background, puts the limited card back
    /// on its other face if needed, and subscribes to IAP events.
    /// </summary>
    protected override void OnEnableUI()
    {
        // While the guide is unfinished, the help and currency buttons are hidden. Without a
        // GuideManager, neither setting changes.
        if (GuideManager.Instance != null)
        {
            if (GuideManager.Instance.isGuideComplete() == false)
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);

            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }

        // Content stays hidden here; OnInit or the ShopAllList response shows it again.
        shop_enable.SetActive(false);
        LobbyManager.instance.SetDisActiveCharacters();

        // shop_open_group is turned back on by TodayShopList once the daily slots are filled.
        if (shop_open_group.activeInHierarchy)
        {
            shop_open_group.SetActive(false);
        }
        // 포스트 프로세스 On/Off
        PostProcessEffect.instance.PostProccessControl(true);

        if (ui_sectionBgChange == null)
        {
            // FindObjectOfType searches the loaded scene, so it runs only on the first enable;
            // later enables reuse the cached reference.
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
        }
        ui_sectionBgChange.ChangSectionBG(UiId.UISectionShopManagement);
        // The top bar's profile button and top line are hidden while the shop is open.
        UI_top.instance.SettingProfileBtn(false);
        UI_top.instance.SettingTopLine(false);
        base.OnEnableUI();

        // If the limited card was left on clip 0, one call to the toggle plays clip 1, so the card
        // opens on the other face.
        if (LimitedGroup.GetComponent<Animation>().clip == animLimitedFlip[0]) //true
        {
            OnClickLimitedInformationBtn();
        }


        // Each handler is removed before it is added, which keeps exactly one subscription per
        // event however many times the section is enabled. With no IAPManager, nothing is
        // subscribed.
        if (IAPManager.instance != null)
        {
            IAPManager.instance.OnInitialized -= this.OnInitialized;
            IAPManager.instance.OnInitialized += this.OnInitialized;
            IAPManager.instance.OnInitializeFailed -= this.OnInitializeFailed;
            IAPManager.instance.OnInitializeFailed += this.OnInitializeFailed;
            IAPManager.instance.OnProcessPurchase -= this.OnProcessPurchase;
            IAPManager.instance.OnProcessPurchase += this.OnProcessPurchase;
        }
    }
    /// <summary>
    /// Hides the content, plays the closing menu clip if clip 0 is current, and resets the groups
    /// and the limited card so the next open starts from the front face.
    /// </summary>
    protected override void OnDisableUI()
    {
        shop_enable.SetActive(false);
        if (menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }

        initializationGroup();
    }
    /// <summary>
    /// Closing the section pauses and turns off post-processing, which undoes the
    /// PostProccessControl(true) call made in OnEnableUI.
    /// </summary>
    public override void OnCancelClick()
    {
        base.OnCancelClick();
        PostProcessEffect.instance.PostProccessPause();
        PostProcessEffect.instance.PostProccessControl(false);
    }

    // 데이터 받아온다.
    void ReceiveShopAllList()
    {
        // Does nothing while daily products are cached, so the request is only sent while that
        // list is empty.
        if (Singleton<GameInstance>.instance.shopInfo.today_product_list.Count > 0)
        {
            return;
        }
        // The request carries only the user's sequence number.
        P_ShopAllList.Req req = new P_ShopAllList.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        NetInterfaceApi.instance.ShopAllList(req, (res) =>
        {
            if (res.result != ENET_ERRORCODE.EC_SUCCESS)
            {
                print("#network# NetInterfaceApi.instance.EquipRacket:" + res.result);
                // EC_NEED_UPGRADE gets a one-button popup whose callback opens the store page
                // whichever answer it receives. Every other error gets the generic error-code
                // popup, whose callback takes no action.
                if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var popup = new Popup.OneButton()
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm",
                    };
                    popup.Popup((ok) =>
                    {
                        /*playstore 주소.*/
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                    });
                    // The second argument of Push is given by position here and by the name
                    // isTopHide in other calls.
                    PopupManager.Instance.Push(popup, true);
                }
                else
                {
                    var popup = new Popup.ErrorCode()
                    {
                        Error_code = res.result,
                    };
                    popup.Popup(ok =>
                    {
                        if (ok)
                        {

                        }
                    });
                    PopupManager.Instance.Push(popup, isTopHide: false);
                }
            }
            else
            {
                // On success the content is shown and either tab 3 or tab 0 opens. Unlike OnInit,
                // only goldtap is checked on this path.
                shop_enable.SetActive(true);
                if (UI_top.instance.goldtap)
                {
                    Show(3);// 골드창
                    UI_top.instance.goldtap = false;
                }
                else
                {
                    Show(0);
                }
            }
        });

    }

    #region Toggle Button

    #region 스페셜
    /// <summary>
    /// Fills the special page with the limited package and the daily products. Only the call that
    /// turns the tab on does any work.
    /// </summary>
    public void OnSpecialToggleClick(bool isOn)
    {
        if (isOn == false) return;

        initializationGroup();

        specialGroup.SetActive(isOn);

        // The limited card is filled before the daily slots. TodayShopList then shows
        // shop_open_group last.
        LimitedShopList();
        TodayShopList();
    }

    // 시간 제한이 있는 한정판 패키지
    void LimitedShopList()
    {
        // Fills the limited card from shopInfo.limited_product: artwork and title, counts, price,
        // discount, reward slots, sold-out state and currency icon. Artwork and title come from
        // the first limited table row that has the same shop_id and a non-empty icon; when no row
        // matches, the previous artwork and title stay.
        PackageProduct tempLimitedProduct = Singleton<GameInstance>.instance.shopInfo.limited_product;
        Data_ShopInfo[] shopInfoList =
           DataManager.Instance.GetDataTable<Data_ShopInfo>().Where(x => x.shop_category.Equals("limited")).ToArray();

        // Feeds the limited countdown that OnUpdate draws every frame.
        limitedToDt = tempLimitedProduct.to_dt;

        for (int i = 0; i < shopInfoList.Length; i++)
        {
            if (shopInfoList[i].shop_id == tempLimitedProduct.shop_id && !string.IsNullOrEmpty(shopInfoList[i].icon_res))
            {
                shop_BG.sprite = ResourceManager.Load<Sprite>(shopInfoList[i].icon_res);
                limited_product_title.SetText(shopInfoList[i].name_code);
                break;
            }
        }

        buy_count = tempLimitedProduct.buy_count;
        sell_count = tempLimitedProduct.sell_count;
        // Adds to the label's current text. Example: buy_count 1 and sell_count 5 give the suffix
        // ( 1 / 5 ).
        all_count.text += " ( " + buy_count + " / " + sell_count + " ) ";

        // N0 prints an integer with group separators and no decimals, so 12000 becomes 12,000 in a
        // culture that groups with commas.
        price.text = tempLimitedProduct.price.ToString("N0");

        // A discount of zero or less hides the sale tag; a discount of 15 shows 15 %.
        if (tempLimitedProduct.sale_discount <= 0)
        {
            sale_tap.gameObject.SetActive(false);
        }
        else
        {
            sale_tap.gameObject.SetActive(true);
            sale_discount.text = tempLimitedProduct.sale_discount.ToString("N0")+" %";
        }

        // Shows one front slot per package item and hides the rest. Example: two items and three
        // slots leave slot 2 hidden. The loop below indexes slots by item position, so the item
        // list must not be longer than rewardImg.
        for (int i = 0; i < rewardImg.Length; i++)
        {
            if (i >= tempLimitedProduct.item_list.Count)
            {
                rewardImg[i].gameObject.SetActive(false);
            }
            else
            {
                rewardImg[i].gameObject.SetActive(true);
            }
        }

        List<Data_CharacterInfo> charTemp = null;
        List<Data_CostumeInfo> costumeTemp = null;
        List<Data_RacketInfo> rackTemp = null;
        int itemListCount = 0;
        // Each item fills the slot at the same position. Its icon goes into the first child of the
        // slot's Mask, and the slot's own Image gets the grade frame. Parts that the switch does
        // not list keep the slot's earlier sprites but still advance the slot index.
        foreach (ItemCategory IC in tempLimitedProduct.item_list)
        {
            /*IC.parts "character","head"(costume),"body"(costume),"racket"*/

            rewardImg[itemListCount].SetParent(rewardGrid);

            // Each table lookup takes the first matching row, so every item_id has to exist in its
            // table.
            switch (IC.parts)
            {
                // Character rewards always use grade 3 for their frame. Costume and racket frames
                // come from the grade in their table row.
                case "character":
                    charTemp = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x => x.char_id.Equals(IC.item_id));
                    rewardImg[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite
                        = Resources.Load<Sprite>(charTemp[0].res_icon);

                    SettingResources.SettingRewardGrade(3,null,null,rewardImg[itemListCount].GetComponent<Image>());
                    break;
                case "head":
                case "body":
                // The head, body and costume parts share one branch and look up the costume table.
                case "costume":
                    costumeTemp = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(IC.item_id));
                    rewardImg[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite
                        = Resources.Load<Sprite>(costumeTemp[0].res_icon);

                    SettingResources.SettingRewardGrade(costumeTemp[0].grade,null,null, rewardImg[itemListCount].GetComponent<Image>());
                    break;
                case "racket":
                    rackTemp = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(IC.item_id));
                    rewardImg[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite
                        = Resources.Load<Sprite>(rackTemp[0].res_icon);
                    
                    SettingResources.SettingRewardGrade(rackTemp[0].grade,null,null, rewardImg[itemListCount].GetComponent<Image>());
                    break;

                // Currency rewards get the fixed common small frame and common inner background
                // instead of a graded frame.
                case "gold":
                    rewardImg[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        SettingResources.rewardMonetary_gold;

                    rewardImg[itemListCount].GetComponent<Image>().sprite = SettingResources.rewardBg_common_small;
                    rewardImg[itemListCount].GetChild(0).GetComponent<Image>().sprite = SettingResources.rewardInBg_common;
                    break;

                case "cash":
                    rewardImg[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        SettingResources.rewardMonetary_cash;

                    rewardImg[itemListCount].GetComponent<Image>().sprite = SettingResources.rewardBg_common_small;
                    rewardImg[itemListCount].GetChild(0).GetComponent<Image>().sprite = SettingResources.rewardInBg_common;
                    break;
            }
            itemListCount++;
        }

        // The product is sold out when sell_count is not above buy_count. Example: sell 5 and buy
        // 5 is sold out; sell 5 and buy 4 is not. Sold out greys every Image except the sold-out
        // badge, greys every Text, and disables every Button under LimitedRootProd; the else
        // branch clears those materials and re-enables the buttons.
        if (sell_count <= buy_count)
        {
            soldOut.gameObject.SetActive(true);
            soldOutText.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
            currency.gameObject.SetActive(false);

            // GetComponentsInChildren includes the root and, by default, only active objects, so
            // inactive children keep their current material and button state.
            Transform[] temp = LimitedRootProd.GetComponentsInChildren<Transform>();
            foreach (Transform tf in temp)
            {
                if (tf.GetComponent<Image>() != null && tf.gameObject != soldOut.gameObject)
                {
                    // The grey look borrows the grayscale material held by the lobby UI.
                    tf.GetComponent<Image>().material = UILobby.instance.grayScale; // lobby grayScale 이용.
                }
                if (tf.GetComponent<Text>() != null)
                {
                    tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                }
                if (tf.GetComponent<Button>() != null)
                {
                    tf.GetComponent<Button>().enabled = false;
                }
            }
        }
        else
        {
            soldOut.gameObject.SetActive(false);
            soldOutText.gameObject.SetActive(false);
            price.gameObject.SetActive(true);
            currency.gameObject.SetActive(true);

            Transform[] temp = LimitedRootProd.GetComponentsInChildren<Transform>();
            foreach (Transform tf in temp)
            {
                if (tf.GetComponent<Image>() != null)
                {
                    tf.GetComponent<Image>().material = null;
                }
                if (tf.GetComponent<Text>() != null)
                {
                    tf.GetComponent<Text>().material = null;
                }
                if (tf.GetComponent<Button>() != null)
                {
                    tf.GetComponent<Button>().enabled = true;
                }
            }

        }

        // Hot and new badges follow the product's flags directly.
        sale_hot.gameObject.SetActive(tempLimitedProduct.sale_hot);
        sale_new.gameObject.SetActive(tempLimitedProduct.sale_new);

        // Currency strings other than gold and cash leave the previous icon in place.
        if (tempLimitedProduct.currency == "gold")
        {
            currency.sprite = SettingResources.rewardMonetary_gold;
        }else if(tempLimitedProduct.currency == "cash")
        {
            currency.sprite = SettingResources.rewardMonetary_cash;
        }
    }

    /// <summary>
    /// Fills the daily slots from today_product_list in list order: price, counts, hot/new and sale
    /// badges, icon, name, grade background, sold-out state and currency icon. It then shows
    /// shop_open_group. The list must hold at least one entry, because element 0 supplies the
    /// shared end time, and no more entries than there are slots.
    /// </summary>
    void TodayShopList()
    {
        List<TodayProduct> _productBase = Singleton<GameInstance>.instance.shopInfo.today_product_list;

        // Every daily slot shares the first product's end time for the countdown.
        todayToDt = _productBase[0].to_dt;

        for (int i = 0; i < _productBase.Count; i++)
        {
            todayPrice[i].text = _productBase[i].price.ToString("N0");
            // The copied counts are compared below to decide the slot's sold-out look.
            todayBuy_count[i] = _productBase[i].buy_count;
            todaySell_count[i] = _productBase[i].sell_count;

            today_hot_img[i].gameObject.SetActive(_productBase[i].sale_hot);
            today_new_img[i].gameObject.SetActive(_productBase[i].sale_new);

            // A discount of zero or less hides the sale image; a positive value is shown as a
            // whole-number percentage, for example 20 %.
            if (_productBase[i].sale_discount <= 0)
            {
                today_sale_img[i].gameObject.SetActive(false);
            }
            else
            {
                today_sale_img[i].gameObject.SetActive(true);
                today_sale_discount[i].text = _productBase[i].sale_discount.ToString("N0")+" %";
            }

            // The table row is matched by shop_id, and its first match supplies the icon, name and
            // product_grade.
            List<Data_ShopInfo> shopInfoList = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(_productBase[i].shop_id));
            Data_ShopInfo tempShopInfoList = shopInfoList[0];

            if (tempShopInfoList == null) return;

            todayItemImg[i].sprite = Resources.Load<Sprite>(tempShopInfoList.icon_res);
            todayItemLabel[i].SetText(tempShopInfoList.name_code);

            // The background is chosen by SettingTodayGrade from the product's parts and the table
            // grade.
            SettingResources.SettingTodayGrade(_productBase[i].parts, tempShopInfoList.product_grade, todayShop_BG[i]);

            // Same rule as the limited card: the slot is sold out when its sell count is not above
            // its buy count. The grey material skips only this slot's sold-out badge.
            if (todaySell_count[i] <= todayBuy_count[i])
            {
                todayPrice[i].gameObject.SetActive(false);
                todayCurrency[i].gameObject.SetActive(false);
                todaySoldOutText[i].gameObject.SetActive(true);
                todaySoldOut[i].gameObject.SetActive(true);

                Transform[] temp = todayRootProd[i].GetComponentsInChildren<Transform>();
                foreach (Transform tf in temp)
                {
                    if(tf.GetComponent<Image>() != null && tf.gameObject != todaySoldOut[i].gameObject)
                    {
                        tf.GetComponent<Image>().material = UILobby.instance.grayScale; // lobby grayScale 이용.
                    }
                    if(tf.GetComponent<Text>() != null)
                    {
                        tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                    }
                    if(tf.GetComponent<Button>() != null)
                    {
                        tf.GetComponent<Button>().enabled = false;
                    }
                }

            }
            else
            {
                todayPrice[i].gameObject.SetActive(true);
                todayCurrency[i].gameObject.SetActive(true);
                todaySoldOutText[i].gameObject.SetActive(false);
                todaySoldOut[i].gameObject.SetActive(false);

                Transform[] temp = todayRootProd[i].GetComponentsInChildren<Transform>();
                foreach (Transform tf in temp)
                {
                    if(tf.GetComponent<Image>() != null)
                    {
                        tf.GetComponent<Image>().material = null;
                    }
                    if(tf.GetComponent<Text>() != null)
                    {
                        tf.GetComponent<Text>().material = null;
                    }
                    if(tf.GetComponent<Button>() != null)
                    {
                        tf.GetComponent<Button>().enabled = true;
                    }
                }
            }

            // Any other currency string leaves the slot's currency icon unchanged.
            if (_productBase[i].currency == "gold")
            {
                todayCurrency[i].sprite = SettingResources.rewardMonetary_gold;
            }else if(_productBase[i].currency == "cash")
            {
                todayCurrency[i].sprite = SettingResources.rewardMonetary_cash;
            }
        }

        // Shown only after every slot is filled; OnEnableUI hides it again the next time the
        // section opens.
        if (!shop_open_group.activeInHierarchy)
        {
            shop_open_group.SetActive(true);
        }
    }

    /// <summary>
    /// Every frame, recomputes both countdowns as end time minus server time and writes them to
    /// whichever labels are active. The largest non-zero unit decides the format. Example: 2 days 5
    /// hours shows the day text only, 3 hours 20 minutes shows the hour text followed by the minute
    /// text, and 4 minutes 9 seconds shows minutes followed by seconds.
    /// </summary>
    protected override void OnUpdate()
    {
        // Both times are converted the same way, so their difference does not depend on the local
        // offset applied.
        DateTime serverTime2 = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);
        DateTime limitedTime2 = TimeUtil.TimestampToLocalDateTime(limitedToDt);
        TimeSpan limitedTimeSpan = limitedTime2 - serverTime2;

        if (limitedTime != null && limitedTime.gameObject.activeInHierarchy)
        {
            if (limitedTimeSpan.Days > 0)
            {
                limitedTime.SetText("Time_day", limitedTimeSpan.Days);
                // SetText renders a localized key with the number into text, and the text is read
                // back so that two renderings can be joined into one string.
                string temp1 = limitedTime.text;
                limitedTime.text = temp1;
            }
            else if (limitedTimeSpan.Hours > 0)
            {
                limitedTime.SetText("Time_hour", limitedTimeSpan.Hours);
                string temp1 = limitedTime.text;
                limitedTime.SetText("Time_min", limitedTimeSpan.Minutes);
                string temp2 = limitedTime.text;
                // Example: 3 hours 20 minutes renders the hour key with 3 and the minute key with
                // 20, then joins them with no separator.
                limitedTime.text = temp1 + temp2;
            }
            else if (limitedTimeSpan.Minutes > 0)
            {
                limitedTime.SetText("Time_min", limitedTimeSpan.Minutes);
                string temp1 = limitedTime.text;
                limitedTime.SetText("Time_sec", limitedTimeSpan.Seconds);
                string temp2 = limitedTime.text;
                limitedTime.text = temp1 + temp2;
            }
            else if (limitedTimeSpan.Seconds >= 0)
            {
                // Reached when less than a minute is left. Once the end time has passed, Days,
                // Hours and Minutes are zero or negative, so only this branch can still fire, and
                // only while the Seconds component is zero; otherwise the label keeps its last
                // text.
                limitedTime.SetText("Time_sec", limitedTimeSpan.Seconds);
                string temp1 = limitedTime.text;
                limitedTime.text = temp1;
            }
        }
        // The daily countdown repeats the same steps with todayToDt and the todayTime label.
        DateTime serverTime1 = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);
        DateTime todayTime1 = TimeUtil.TimestampToLocalDateTime(todayToDt);
        TimeSpan todayTimeSpan = todayTime1 - serverTime1;

        if (todayTime != null && todayTime.gameObject.activeInHierarchy)
        {
            if (todayTimeSpan.Days > 0)
            {
                todayTime.SetText("Time_day", todayTimeSpan.Days);
                string temp1 = todayTime.text;
                todayTime.text = temp1;
            }
            else if (todayTimeSpan.Hours > 0)
            {
                todayTime.SetText("Time_hour", todayTimeSpan.Hours);
                string temp1 = todayTime.text;
                todayTime.SetText("Time_min", todayTimeSpan.Minutes);
                string temp2 = todayTime.text;
                todayTime.text = temp1 + temp2;
            }
            else if (todayTimeSpan.Minutes > 0)
            {
                todayTime.SetText("Time_min", todayTimeSpan.Minutes);
                string temp1 = todayTime.text;
                todayTime.SetText("Time_sec", todayTimeSpan.Seconds);
                string temp2 = todayTime.text;
                todayTime.text = temp1 + temp2;
            }
            else if (todayTimeSpan.Seconds >= 0)
            {
                todayTime.SetText("Time_sec", todayTimeSpan.Seconds);
                string temp1 = todayTime.text;
                todayTime.text = temp1;
            }
        }
    }
    #endregion

    #region 언리얼 개봉식

    // 언리얼 가챠
    public void OnGachaToggleClick(bool isOn)
    {
        // Only the call that turns the tab on clears the groups and fills the random box list.
        if (isOn == false) return;

        initializationGroup();

        RandomShopList();
    }
    /// <summary>
    /// Fills one random box entry. The shared list is sorted in place by Data_ShopInfo.id before it
    /// is indexed, so index is a position in that order. Example: products with table ids 30, 10
    /// and 20 are ordered 10, 20, 30, and index 0 gets the product with id 10. The sort runs again
    /// for every entry the scroll view fills.
    /// </summary>
    void OnUpdateGachaListEntry(GameObject target, int index)
    {
        UIShopJewelyElement element = target.GetComponent<UIShopJewelyElement>();

        #region Sorting
        Singleton<GameInstance>.instance.shopInfo.randombox_product_list.Sort((A, B) =>
        {
            int A_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(A.shop_id)).id;
            int B_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(B.shop_id)).id;
            return A_value.CompareTo(B_value);
        });
        #endregion

        element.SetGacha(Singleton<GameInstance>.instance.shopInfo.randombox_product_list[index]);
    }
    void RandomShopList()
    {
        #region 튜토리얼 가챠는 튜토리얼 이후에 데이터서버에서 주지 않음. 스킵하기 위해.
        // Once the guide is complete, the product with shop_id tutorial_01 is removed from the
        // shared list itself. It stays removed for every reader of shopInfo until that list is
        // replaced.
        if (GuideManager.Instance != null && GuideManager.Instance.isGuideComplete())
        {
            ProductBase temp = Singleton<GameInstance>.instance.shopInfo.randombox_product_list.Find(x => x.shop_id.Equals("tutorial_01"));

            if (temp != null)
            {
                Singleton<GameInstance>.instance.shopInfo.randombox_product_list.Remove(temp);
            }
        }
        #endregion

        List<ProductBase> _randomBoxShopList = Singleton<GameInstance>.instance.shopInfo.randombox_product_list;

        GoldJewelyGroup.SetActive(true);
        // The list count sizes the scroll view. Entries are filled by OnUpdateGachaListEntry, and
        // clicks go to OnClickListEntry.
        scrollView_GachaGold.Init(_randomBoxShopList.Count, OnUpdateGachaListEntry, OnClickListEntry);
    }
    #endregion

    #region 패키지
    // 패키지
    public void OnPackageToggleClick(bool isOn)
    {
        // Only the call that turns the tab on shows the package list.
        if (isOn == false) return;

        initializationGroup();

        PackageShopList();
    }

    /// <summary>
    /// Fills one package entry after sorting the shared package list by table id, as the random box
    /// list does, and passes the entry its index through GetIdx.
    /// </summary>
    void OnUpdatePackageListEntry(GameObject target, int index)
    {
        UIShopPackageElement element = target.GetComponent<UIShopPackageElement>();

        #region Sorting
        Singleton<GameInstance>.instance.shopInfo.package_product_list.Sort((A, B) => {
            int A_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(A.shop_id)).id;
            int B_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(B.shop_id)).id;
            return A_value.CompareTo(B_value);
        });
        #endregion

        element.SetPackage(Singleton<GameInstance>.instance.shopInfo.package_product_list[index]);
        element.GetIdx(index);
    }
    /// <summary>
    /// Handles a click on a package entry. Only a click whose current button is named
    /// PackageItemBuy_btn starts a purchase; other clicks inside the entry do nothing. index
    /// addresses the sorted package list, which matches what the entry displays.
    /// </summary>
    void OnClickPackageListEntry(GameObject target, int index)
    {

        UIShopPackageElement element = target.GetComponent<UIShopPackageElement>();

        PackageProduct packageTemp = Singleton<GameInstance>.instance.shopInfo.package_product_list[index];

        // 구매버튼을 누르게 될 경우 선택(구매)창 팝업.
        if (UICustomButton.current.name == "PackageItemBuy_btn")
        {
            SetingBuyPackage(packageTemp, element);
        }
    }
    /// <summary>
    /// Buys one package. It ignores sold-out entries, prices the package from the first
    /// Data_ShopInfo row with the product's shop_id, and shows a shortage popup when the balance is
    /// too low. Otherwise it shows a confirm popup whose OK sends BuyPackageProd and, on success,
    /// updates the entry's sold-out look.
    /// </summary>
    void SetingBuyPackage(PackageProduct _packageProduct, UIShopPackageElement _uiShopPackageElement)
    {
        // An active sold-out badge on the entry stops the purchase before any popup appears.
        if (_uiShopPackageElement.soldOut.gameObject.activeInHierarchy)
        {
            return;
        }
        P_BuyPackageProd.Req _BuyPackageReq = new P_BuyPackageProd.Req();
        _BuyPackageReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        // The request's shop_id is taken from the entry, while the price row is looked up with the
        // product's shop_id.
        _BuyPackageReq.shop_id = _uiShopPackageElement.shop_id;

        Data_ShopInfo shopInfoList = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(_packageProduct.shop_id))[0];

        // confirm_monetary selects the currency sprite: 0 for gold and 1 for cash. Any other
        // currency leaves it at -1 and the balance at 0.
        int confirm_monetary = -1;
        int my_total_monetary = 0;

        string my_monetary_name = null;

        if (shopInfoList.currency == "gold")
        {
            confirm_monetary = 0;
            my_total_monetary = UI_top.instance.totalGold;
            my_monetary_name = "gold_name";
        }
        else if (shopInfoList.currency == "cash")
        {
            confirm_monetary = 1;
            my_total_monetary = UI_top.instance.totalCash;
            my_monetary_name = "cash_name";
        }

        // Example: a price of 500 with 320 gold shows 320 / 500 and a gauge at 320 of 500. The
        // comparison uses the table price, not the product's own price field.
        if (my_total_monetary < shopInfoList.price)
        {
            var popup = new Popup.ShortageMonetary()
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = my_monetary_name,
                Message = "Sys_popup_Lackmoney",
                S_First_Param = shopInfoList.price.ToString(),
                S_Second_Param = my_monetary_name,
                Gage_MaxValue = shopInfoList.price,
                Gage_Value = my_total_monetary,
                Qty = my_total_monetary + " / " + shopInfoList.price,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                MonetaryKind = shopInfoList.currency
            };

            popup.Popup(ok =>
            {
                if (ok)
                {

                }
            });
            // The shortage popup's callback takes no action in either case.
            PopupManager.Instance.Push(popup, isTopHide: true);
        }
        else
        {
            // The confirm popup shows the package name, the currency sprite, the price on its
            // button and the entry's package background as its icon.
            var popup = new Popup.InfoElement()
            {
                Title = shopInfoList.name_code, // 프로덕트 네임
                Message = "Shop_Popup_confirm",
                S_First_Param = shopInfoList.name_code, // 구매상품
                Monetary = SettingResources.monetorySprite[confirm_monetary], // 언리얼 재화
                FirstBtn_Txt = shopInfoList.price.ToString(),
                BG_Out = null,
                BG_In = null,
                Icon = _uiShopPackageElement.packageBg.sprite,// 이미지.
                Inc_value = .25f,
            };
            popup.Popup(ok =>
            {
                if (ok)
                {
                    // The balances from before the purchase are saved into pre_gold and pre_cash
                    // before the request goes out.
                    UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                    UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                    NetInterfaceApi.instance.BuyPackageProd(_BuyPackageReq, (_BuyPackageProdRes) =>
                    {
                        if (_BuyPackageProdRes.result != ENET_ERRORCODE.EC_SUCCESS)
                        {
                            print("#network# NetInterfaceApi.instance._BuyPackageProdRes:" + _BuyPackageProdRes.result);

                            if (_BuyPackageProdRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var popup1 = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup1.Popup((ok1) =>
                                {
                                    /*playstore 주소.*/
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                });
                                PopupManager.Instance.Push(popup1, true);
                            }
                            else
                            {
                                // Any other error reuses the shortage layout. Its first parameter
                                // is the missing amount; example: 500 - 320 = 180.
                                var popup2 = new Popup.ErrorCode()
                                {
                                    Error_code = _BuyPackageProdRes.result,
                                    Cur_ui = UiId.UISectionShopManagement,
                                    Message = "Sys_popup_Lackmoney",
                                    S_First_Param = (shopInfoList.price - my_total_monetary).ToString(),
                                    S_Second_Param = my_monetary_name,
                                    Gage_MaxValue = _packageProduct.price,
                                    Gage_Value = my_total_monetary,
                                    Qty = my_total_monetary + " / " + _packageProduct.price,
                                    Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                    MonetaryKind = shopInfoList.currency
                                };
                                popup2.Popup(ok_1 =>
                                {
                                    if (ok_1)
                                    {

                                    }
                                });
                                PopupManager.Instance.Push(popup2, true);
                            }
                        }
                        else
                        {
                            // On success the reward items are handed to a new RewardProduction;
                            // the instance is not kept here.
                            RewardProduction show_rewards = null;
                            show_rewards = new RewardProduction(_BuyPackageProdRes.reward_item);

                            // A sell_count of -1 is treated as unlimited. The counts are read from
                            // the cached PackageProduct, and this callback does not change them.
                            if (_packageProduct.sell_count > _packageProduct.buy_count || _packageProduct.sell_count == -1)
                            {
                                _uiShopPackageElement.soldOut.gameObject.SetActive(false);
                                Transform[] temp = _uiShopPackageElement.gameObject.GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf.GetComponent<Image>() != null)
                                    {
                                        tf.GetComponent<Image>().material = null;
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = null;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                _uiShopPackageElement.soldOut.gameObject.SetActive(true);
                                Transform[] temp = _uiShopPackageElement.gameObject.GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf == null)
                                    {
                                        print(tf.name);
                                    }
                                    // Once sold out, the grey material skips the badge object so
                                    // it keeps its own look.
                                    if (tf.GetComponent<Image>() != null && tf.gameObject != _uiShopPackageElement.soldOut.gameObject)
                                    {
                                        tf.GetComponent<Image>().material = UILobby.instance.grayScale;
                                        // lobby grayScale 이용
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = false;
                                    }
                                }
                            }
                        }
                    });
                }
                else
                {
                }
            });
            PopupManager.Instance.Push(popup, isTopHide: true);


        }
    }

    /// <summary>
    /// Shows the package group and sizes its scroll view from the package list.
    /// </summary>
    void PackageShopList()
    {
        List<PackageProduct> _packageList = Singleton<GameInstance>.instance.shopInfo.package_product_list;

        PackageGroup.SetActive(true);
        scrollView_Package.Init(_packageList.Count, OnUpdatePackageListEntry, OnClickPackageListEntry);
    }
    #endregion

    #region 골드 상점
    // 골드
    public void OnGoldToggleClick(bool isOn)
    {
        // Only the call that turns the tab on shows the gold list.
        if (isOn == false) return;

        initializationGroup();

        GoldShopList();

    }
    /// <summary>
    /// Fills one gold entry from the gold list sorted in place by table id, the same ordering rule
    /// the other lists use.
    /// </summary>
    void OnUpdateGoldListEntry(GameObject target, int index)
    {
        UIShopJewelyElement element = target.GetComponent<UIShopJewelyElement>();

        #region Sorting(data id sorting)
        Singleton<GameInstance>.instance.shopInfo.gold_product_list.Sort((A, B) => {
            int A_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(A.shop_id)).id;
            int B_value = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(B.shop_id)).id;

            return A_value.CompareTo(B_value);
        });
        #endregion

        element.SetGold(Singleton<GameInstance>.instance.shopInfo.gold_product_list[index]);
    }
    /// <summary>
    /// Gold products reuse GoldJewelyGroup and scrollView_GachaGold; passing OnUpdateGoldListEntry
    /// makes the shared view show gold items.
    /// </summary>
    void GoldShopList()
    {
        List<ProductBase> goldProductList = Singleton<GameInstance>.instance.shopInfo.gold_product_list;

        GoldJewelyGroup.SetActive(true);
        scrollView_GachaGold.Init(goldProductList.Count, OnUpdateGoldListEntry, OnClickListEntry);
    }
    #endregion

    #region 캐쉬 상점
    public void OnCashToggleClick(bool isOn)
    {
        // Only the call that turns the tab on shows the cash list.
        if (isOn == false) return;

        initializationGroup();

        CashShopList();
    }
    void CashShopList()
    {
        List<ProductBase> _cashList = Singleton<GameInstance>.instance.shopInfo.cash_product_list;

        // Cash entries are not sorted; they appear in the list's own order.
        cash_group.SetActive(true);
        scrollView_Cash.Init(_cashList.Count, OnUpdateCashListEntry, OnClickCashListEntry);
    }
    /// <summary>
    /// Fills a cash entry with the product and the description that IAPManager returns for its
    /// iap_id. A null list entry leaves the element as it was.
    /// </summary>
    void OnUpdateCashListEntry(GameObject target, int index)
    {
        UIShopCashElement element = target.GetComponent<UIShopCashElement>();
        ProductBase temp = Singleton<GameInstance>.instance.shopInfo.cash_product_list[index];
        if (temp != null)
        {
            string _desc = IAPManager.instance.FindDesc(temp.iap_id);
            element.SetCash(_desc, temp);

        }
    }
    /// <summary>
    /// Starts a store purchase for the clicked cash product through IAPReady. The callback takes no
    /// action in either branch; the only purchase handling in this class is OnProcessPurchase,
    /// subscribed in OnEnableUI.
    /// </summary>
    void OnClickCashListEntry(GameObject target, int index)
    {
        ProductBase temp = Singleton<GameInstance>.instance.shopInfo.cash_product_list[index];

        if (temp != null)
        {
            IAPManager.instance.IAPReady(temp.iap_id, (sucess, result) =>
            {
                if (sucess)
                {
                }
                else
                {

                }
            });
        }
    }
    #endregion
    #endregion

    #region initialization & clear

    /// <summary>
    /// Hides all four content groups and puts the limited card back on clip 1 with its front shown:
    /// the front reward grid, limited background and shop_BG on, and the back grid and shop_BGBack
    /// off. Every tab handler calls it first.
    /// </summary>
    void initializationGroup()
    {
        specialGroup.SetActive(false);

        PackageGroup.SetActive(false);

        GoldJewelyGroup.SetActive(false);

        cash_group.SetActive(false);

        // Only the clip is reassigned here and it is not played, so the card's next flip plays
        // clip 0.
        LimitedGroup.GetComponent<Animation>().clip = animLimitedFlip[1]; // false
        rewardGrid.parent.gameObject.SetActive(true);
        rewardGrid_Back.gameObject.SetActive(false);
        limited_bg.SetActive(true);
        shop_BG.gameObject.SetActive(true);
        shop_BGBack.gameObject.SetActive(false);
    }

    #region 한정판(Flip)
    /// <summary>
    /// Flips the limited card. It swaps the assigned clip between 0 and 1, plays it, waits for it
    /// to finish in WaitAnimPlay, and fills the back face's reward slots.
    /// </summary>
    public void OnClickLimitedInformationBtn()
    {
        if (LimitedGroup.GetComponent<Animation>().clip == animLimitedFlip[0]) // true
        {
            LimitedGroup.GetComponent<Animation>().clip = animLimitedFlip[1]; // false
        }
        else
        {
            LimitedGroup.GetComponent<Animation>().clip = animLimitedFlip[0];
        }

        // The played Animation is kept in temp, where the coroutine reads it.
        temp = LimitedGroup.GetComponent<Animation>();
        temp.Play();
        StartCoroutine(WaitAnimPlay());

        // The back face is refilled on every flip, whichever direction the card turns.
        SettingLimitedInfoBack();
    }

    /// <summary>
    /// Checks once at the end of each frame. While the animation plays, the info button is disabled
    /// and a new copy of the coroutine is started for the next frame. When it stops, the button is
    /// enabled again and LimitedGroup's scale and rotation are set to one and zero, whatever the
    /// clip left.
    /// </summary>
    IEnumerator WaitAnimPlay()
    {
        yield return new WaitForEndOfFrame();

        // The button is disabled only from the first end of frame after the click, so the first
        // frame of the flip still accepts input.
        if (temp.isPlaying == false)
        {
            limitedInfoBtn.enabled = true;
            LimitedGroup.transform.localScale = Vector3.one;
            LimitedGroup.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            limitedInfoBtn.enabled = false;
            StartCoroutine(WaitAnimPlay());
        }
    }

    /// <summary>
    /// Fills the back face of the limited card: one slot per package item with icon, frame and
    /// quantity text, and spare slots hidden. Unlike the front face, slots are not reparented and
    /// quantities are shown.
    /// </summary>
    public void SettingLimitedInfoBack()
    {
        PackageProduct tempLimitedProduct = Singleton<GameInstance>.instance.shopInfo.limited_product;

        // 아이탬 - max 3
        for (int i = 0; i < rewardImg_Back.Length; i++)
        {
            // Example: one item and three back slots leave slots 1 and 2 hidden. item_list must
            // not be longer than rewardImg_Back or limitedInfoBackRewardText.
            if (i >= tempLimitedProduct.item_list.Count)
            {
                rewardImg_Back[i].gameObject.SetActive(false);
            }
            else
            {
                rewardImg_Back[i].gameObject.SetActive(true);
            }
        }
        List<Data_CostumeInfo> costumeTemp = null;
        List<Data_RacketInfo> rackTemp = null;
        List<Data_CharacterInfo> charTemp = null;

        int itemListCount = 0;
        // The slot index advances for every item, including parts the switch does not list, so
        // items and slots stay paired by position.
        foreach (ItemCategory IC in tempLimitedProduct.item_list)
        {
            /*IC.parts "character","head"(costume),"body"(costume),"racket"*/
            switch (IC.parts)
            {
                // Characters use the fixed rare frames and a bare quantity such as 3; the other
                // parts show it as X 3.
                case "character":
                    charTemp = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x => x.char_id.Equals(IC.item_id));
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        Resources.Load<Sprite>(charTemp[0].res_icon);

                    rewardImg_Back[itemListCount].GetComponent<Image>().sprite = SettingResources.rewardOutBg_rare;
                    rewardImg_Back[itemListCount].GetChild(0).GetComponent<Image>().sprite = SettingResources.rewardInBg_rare;
                    limitedInfoBackRewardText[itemListCount].text = IC.reward_qty.ToString();
                    // Icons are set to their sprite's native size and then scaled to 0.8. Gold and
                    // cash icons keep their native size.
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).transform.localScale = Vector3.one * .8f;
                    break;
                case "head":
                case "body":
                case "costume":
                    costumeTemp = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(IC.item_id));
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        Resources.Load<Sprite>(costumeTemp[0].res_icon);

                    // Costume and racket frames come from SettingRewardGrade with the table grade,
                    // filling both the outer and the inner image.
                    SettingResources.SettingRewardGrade(costumeTemp[0].grade, rewardImg_Back[itemListCount].GetComponent<Image>(), rewardImg_Back[itemListCount].GetChild(0).GetComponent<Image>());

                    limitedInfoBackRewardText[itemListCount].text = " X " + IC.reward_qty.ToString();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).transform.localScale = Vector3.one * .8f;
                    break;
                case "racket":
                    rackTemp = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(IC.item_id));
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        Resources.Load<Sprite>(rackTemp[0].res_icon);

                    SettingResources.SettingRewardGrade(rackTemp[0].grade, rewardImg_Back[itemListCount].GetComponent<Image>(), rewardImg_Back[itemListCount].GetChild(0).GetComponent<Image>());
                    limitedInfoBackRewardText[itemListCount].text = " X " + IC.reward_qty.ToString();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).transform.localScale = Vector3.one * .8f;
                    break;

                case "gold":
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        SettingResources.rewardMonetary_gold;

                    rewardImg_Back[itemListCount].GetComponent<Image>().sprite = SettingResources.rewardOutBg_common;
                    rewardImg_Back[itemListCount].GetChild(0).GetComponent<Image>().sprite = SettingResources.rewardInBg_common;
                    limitedInfoBackRewardText[itemListCount].text = " X " + IC.reward_qty.ToString();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    break;

                case "cash":
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().sprite =
                        SettingResources.rewardMonetary_cash;

                    rewardImg_Back[itemListCount].GetComponent<Image>().sprite = SettingResources.rewardOutBg_common;
                    rewardImg_Back[itemListCount].GetChild(0).GetComponent<Image>().sprite = SettingResources.rewardInBg_common;
                    limitedInfoBackRewardText[itemListCount].text = " X " + IC.reward_qty.ToString();
                    rewardImg_Back[itemListCount].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    break;
            }
            itemListCount++;
        }
    }
    /// <summary>
    /// Shows an info popup for back slot slotNum, which indexes both rewardImg_Back and the limited
    /// product's item_list. Sprites are copied from the slot as it is displayed, and the progress
    /// numbers come from the player's owned copy of the item.
    /// </summary>
    public void OnClickBackItemInfoBtn(int slotNum)
    {
        string title = null;
        Image background_out = rewardImg_Back[slotNum].GetComponent<Image>();
        Image background_in = rewardImg_Back[slotNum].GetChild(0).GetComponent<Image>();
        Image icon = rewardImg_Back[slotNum].GetComponentInChildren<Mask>().transform.GetChild(0).GetComponent<Image>();

        string cur_qty = null;
        string get_qty = null;

        PackageProduct _packageCategory = Singleton<GameInstance>.instance.shopInfo.limited_product;
        float max, currentValue;
        // Defaults used when the player does not own the item: level 1 and quantity 0, so the
        // level 1 row supplies the requirement.
        int level = 1;
        int qty = 0;
        switch (_packageCategory.item_list[slotNum].parts)
        {
            case "character":
                CharacterInfo_Base characterInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(_packageCategory.item_list[slotNum].item_id));

                if (characterInfo != null)
                {
                    level = characterInfo.level;
                    qty = characterInfo.qty;
                }

                // Missing item data or level data ends the method without a popup.
                Data_CharacterInfo data_CharacterInfo = DataManager.Instance.GetData<Data_CharacterInfo>(_packageCategory.item_list[slotNum].item_id);
                if (data_CharacterInfo == null)
                {
                    return;
                }

                Data_Character_levelInfo data_Character_LevelInfo = DataManager.Instance.GetData<Data_Character_levelInfo>(level);
                if (data_Character_LevelInfo == null)
                {
                    return;
                }

                title = data_CharacterInfo.char_name; // item_name
                // The reward quantity is rendered with the UI_ItemGet key and read back as the
                // received-amount text.
                temp_package_get_text.SetText("UI_ItemGet", _packageCategory.item_list[slotNum].reward_qty);
                get_qty = temp_package_get_text.text;
                // next_level 0 marks the top level, where progress shows MAX with a full gauge.
                // Otherwise, example: quantity 7 at a level that needs 10 shows 7 / 10 and a gauge
                // at 7 of 10.
                if (data_Character_LevelInfo.next_level == 0)
                {
                    cur_qty = characterInfo.qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    cur_qty = qty + " / " + data_Character_LevelInfo.need_qty;
                    max = data_Character_LevelInfo.need_qty; currentValue = qty;
                }

                // The popup shows the item's frame and icon as displayed on the back face,
                // together with its progress gauge and the received amount.
                var popup1 = new Popup.InfoShop()
                {
                    Title = title,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Gage_MaxValue = max,
                    Gage_Value = currentValue,
                    Cur_Qty = cur_qty,
                    Get_Qty = get_qty,
                    Inc_value = .8f,
                };
                popup1.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup1, false);

                break;
            // The head, body and costume parts share one branch and the costume tables.
            case "head":
            case "body":
            case "costume":
                Costume costume = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(_packageCategory.item_list[slotNum].item_id));

                if (costume != null)
                {
                    level = costume.level;
                    qty = costume.qty;
                }

                Data_CostumeInfo data_CostumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(_packageCategory.item_list[slotNum].item_id);
                if (data_CostumeInfo == null)
                {
                    return;
                }

                Data_Costume_levelInfo data_Costume_LevelInfo = DataManager.Instance.GetData<Data_Costume_levelInfo>(level);
                if (data_Costume_LevelInfo == null)
                {
                    return;
                }

                title = data_CostumeInfo.costume_name; // item_name
                temp_package_get_text.SetText("UI_ItemGet", _packageCategory.item_list[slotNum].reward_qty);
                get_qty = temp_package_get_text.text;
                if (data_Costume_LevelInfo.next_level == 0)
                {
                    cur_qty = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    cur_qty = qty + " / " + data_Costume_LevelInfo.need_qty;
                    max = data_Costume_LevelInfo.need_qty; currentValue = qty;
                }

                var popup2 = new Popup.InfoShop()
                {
                    Title = title,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Gage_MaxValue = max,
                    Gage_Value = currentValue,
                    Cur_Qty = cur_qty,
                    Get_Qty = get_qty,
                    Inc_value = .8f,
                };
                popup2.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup2, false);
                break;
            // Rackets follow the same owned-item, info-row and level-row steps with the racket
            // tables.
            case "racket":
                Racket racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(_packageCategory.item_list[slotNum].item_id));

                if (racket != null)
                {
                    level = racket.level;
                    qty = racket.qty;
                }

                Data_RacketInfo data_RacketInfo = DataManager.Instance.GetData<Data_RacketInfo>(_packageCategory.item_list[slotNum].item_id);
                if (data_RacketInfo == null)
                {
                    return;
                }

                Data_Racket_levelInfo data_Racket_levelInfo = DataManager.Instance.GetData<Data_Racket_levelInfo>(level);
                if (data_Racket_levelInfo == null)
                {
                    return;
                }

                title = data_RacketInfo.racket_name; // item_name
                temp_package_get_text.SetText("UI_ItemGet", _packageCategory.item_list[slotNum].reward_qty);
                get_qty = temp_package_get_text.text;
                if (data_Racket_levelInfo.next_level == 0)
                {
                    cur_qty = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    cur_qty = qty + " / " + data_Racket_levelInfo.need_qty;
                    max = data_Racket_levelInfo.need_qty; currentValue = qty;
                }

                var popup3 = new Popup.InfoShop()
                {
                    Title = title,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Gage_MaxValue = max,
                    Gage_Value = currentValue,
                    Cur_Qty = cur_qty,
                    Get_Qty = get_qty,
                    Inc_value = .8f,
                };
                popup3.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup3, false);
                break;

            // Accessories follow the same steps with the accessary tables. Unlike the other item
            // popups in this method, this popup is pushed with true.
            case "acc":
                Accessary accessary = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(_packageCategory.item_list[slotNum].item_id));

                if (accessary != null)
                {
                    level = accessary.level;
                    qty = accessary.qty;
                }

                Data_AccessaryInfo data_AccessaryInfo = DataManager.Instance.GetData<Data_AccessaryInfo>(_packageCategory.item_list[slotNum].item_id);
                if (data_AccessaryInfo == null)
                {
                    return;
                }

                Data_Accessary_levelInfo data_Accessary_levelInfo = DataManager.Instance.GetData<Data_Accessary_levelInfo>(level);
                if (data_Accessary_levelInfo == null)
                {
                    return;
                }

                title = data_AccessaryInfo.accessary_name; // item_name
                temp_package_get_text.SetText("UI_ItemGet", _packageCategory.item_list[slotNum].reward_qty);
                get_qty = temp_package_get_text.text;
                if (data_Accessary_levelInfo.next_level == 0)
                {
                    cur_qty = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    cur_qty = qty + " / " + data_Accessary_levelInfo.need_qty;
                    max = data_Accessary_levelInfo.need_qty; currentValue = qty;
                }

                var popup4 = new Popup.InfoShop()
                {
                    Title = title,
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Gage_MaxValue = max,
                    Gage_Value = currentValue,
                    Cur_Qty = cur_qty,
                    Get_Qty = get_qty,
                    Inc_value = .8f,
                };
                popup4.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup4, true);
                break;

            // Currency slots get a fixed explanation popup with no progress gauge.
            case "gold":
                var popup5 = new Popup.InfoElement()
                {
                    Title = "gold_name",
                    Message = "Gold_Explanation",
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Inc_value = 1
                };
                popup5.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup5, false);
                break;

            case "cash":
                var popup6 = new Popup.InfoElement()
                {
                    Title = "cash_name",
                    Message = "Shop_Popup_confirm",
                    FirstBtn_Txt = "UI_Confirm",
                    BG_Out = background_out.sprite,
                    BG_In = background_in.sprite,
                    Icon = icon.sprite,
                    Inc_value = 1
                };

                popup6.Popup(ok =>
                {
                    if (ok)
                    {

                    }
                });
                PopupManager.Instance.Push(popup6, false);
                break;

        }
    }

    /// <summary>
    /// Buys the limited package. It picks the balance by currency and shows a shortage popup when
    /// that balance is too low. Otherwise it shows a confirm popup whose OK sends BuyLimitedProd
    /// and, on success, rebuilds the count label and the sold-out look.
    /// </summary>
    public void OnClickBuyLimitedBtn()
    {
        int confirm_monetary = -1;
        int myMonetary = 0;

        string myMonetaryName = null;

        // Any currency other than gold or cash leaves confirm_monetary at -1 and the balance at 0.
        if (Singleton<GameInstance>.instance.shopInfo.limited_product.currency == "gold")
        {
            confirm_monetary = 0;
            myMonetaryName = "gold_name";
            myMonetary = UI_top.instance.totalGold;
        }
        else if (Singleton<GameInstance>.instance.shopInfo.limited_product.currency == "cash")
        {
            confirm_monetary = 1;
            myMonetaryName = "cash_name";
            myMonetary = UI_top.instance.totalCash;
        }

        // Example: a price of 300 with 100 cash shows 100 / 300. Here the shortage popup's first
        // parameter is the full price, not the gap.
        if (myMonetary < Singleton<GameInstance>.instance.shopInfo.limited_product.price)
        {
            var popup = new Popup.ShortageMonetary()
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = myMonetaryName,
                Message = "Sys_popup_Lackmoney",
                S_First_Param = Singleton<GameInstance>.instance.shopInfo.limited_product.price.ToString(),
                S_Second_Param = myMonetaryName,
                Gage_MaxValue = Singleton<GameInstance>.instance.shopInfo.limited_product.price,
                Gage_Value = myMonetary,
                Qty = myMonetary + " / " + Singleton<GameInstance>.instance.shopInfo.limited_product.price,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                MonetaryKind = Singleton<GameInstance>.instance.shopInfo.limited_product.currency
            };

            popup.Popup(ok =>
            {
                if (ok)
                {

                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }
        else
        {
            // The confirm popup uses the limited card's current artwork as its icon.
            var popup = new Popup.InfoElement()
            {
                Title = "UI_Shop_Limited", // 프로덕트 네임
                Message = "Shop_Popup_confirm",
                S_First_Param = "UI_Shop_Limited", // 구매상품
                Monetary = SettingResources.monetorySprite[confirm_monetary], // 언리얼 재화
                FirstBtn_Txt = Singleton<GameInstance>.instance.shopInfo.limited_product.price.ToString(),
                BG_Out = null,
                BG_In = null,
                Icon = shop_BG.sprite,// 이미지.
                Inc_value = .25f,
            };
            popup.Popup(ok =>
            {
                if (ok)
                {
                    // The balances are saved before the request is sent.
                    UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                    UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                    P_BuyLimitedProd.Req _BuyLimitedProdReq = new P_BuyLimitedProd.Req();
                    _BuyLimitedProdReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    _BuyLimitedProdReq.shop_id = Singleton<GameInstance>.instance.shopInfo.limited_product.shop_id;

                    NetInterfaceApi.instance.BuyLimitedProd(_BuyLimitedProdReq, (_BuyLimitedProdRes) =>
                    {
                        if (_BuyLimitedProdRes.result != ENET_ERRORCODE.EC_SUCCESS)
                        {
                            print("#network# NetInterfaceApi.instance.P_BuyLimitedProd:" + _BuyLimitedProdRes.result);
                            if (_BuyLimitedProdRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var popup1 = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup1.Popup((ok1) =>
                                {
                                    /*playstore 주소.*/
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                });
                                PopupManager.Instance.Push(popup1, true);
                            }
                            else
                            {
                                // Any other error reuses the shortage layout, with the gap between
                                // price and balance as its first parameter.
                                var popup2 = new Popup.ErrorCode()
                                {
                                    Error_code = _BuyLimitedProdRes.result,
                                    Cur_ui = UiId.UISectionShopManagement,
                                    Message = "Sys_popup_Lackmoney",
                                    S_First_Param = (Singleton<GameInstance>.instance.shopInfo.limited_product.price - myMonetary).ToString(),
                                    S_Second_Param = myMonetaryName,
                                    Gage_MaxValue = Singleton<GameInstance>.instance.shopInfo.limited_product.price,
                                    Gage_Value = myMonetary,
                                    Qty = myMonetary + " / " + Singleton<GameInstance>.instance.shopInfo.limited_product.price,
                                    Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                    MonetaryKind = Singleton<GameInstance>.instance.shopInfo.limited_product.currency
                                };
                                popup2.Popup(ok_1 =>
                                {
                                    if (ok_1)
                                    {

                                    }
                                });
                                PopupManager.Instance.Push(popup2, false);
                            }
                        }
                        else
                        {
                            PackageProduct packageTemp = Singleton<GameInstance>.instance.shopInfo.limited_product;
                            RewardProduction show_rewards = null;
                            show_rewards = new RewardProduction(_BuyLimitedProdRes.reward_item);


                            // Clearing the label and rendering its key again leaves exactly one
                            // count suffix, for example the UI_Shop_Limited text followed by ( 2 /
                            // 5 ).
                            all_count.text = null;
                            all_count.SetText("UI_Shop_Limited");
                            all_count.text += " ( " + packageTemp.buy_count + " / " + packageTemp.sell_count + " ) ";

                            // A sell_count of -1 means unlimited. The counts come from the cached
                            // limited_product, and this callback does not change them.
                            if (packageTemp.sell_count > packageTemp.buy_count || packageTemp.sell_count == -1)
                            {
                                soldOut.gameObject.SetActive(false);
                                soldOutText.gameObject.SetActive(false);
                                price.gameObject.SetActive(true);
                                currency.gameObject.SetActive(true);
                                Transform[] temp = LimitedRootProd.GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf.GetComponent<Image>() != null)
                                    {
                                        tf.GetComponent<Image>().material = null;
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = null;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = true;
                                    }
                                }
                            }
                            else if (packageTemp.sell_count <= packageTemp.buy_count)
                            {
                                soldOut.gameObject.SetActive(true);
                                soldOutText.gameObject.SetActive(true);
                                price.gameObject.SetActive(false);
                                currency.gameObject.SetActive(false);
                                Transform[] temp = LimitedRootProd.GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf.GetComponent<Image>() != null && tf.gameObject != soldOut.gameObject)
                                    {
                                        tf.GetComponent<Image>().material = UILobby.instance.grayScale;
                                        // lobby grayScale 이용
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = false;
                                    }
                                }
                            }
                        }
                    });
                }
                else
                {
                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }
    }

    #endregion
    #region 투데이 Element 구매버튼.
    /// <summary>
    /// Buys daily product key, which indexes today_product_list and every daily slot array. It
    /// builds the popup's progress and sprites from the player's owned copy, checks the balance,
    /// and asks for confirmation. It then sends BuyTodayProd and, on success, redraws slot key.
    /// </summary>
    public void OnClickBuyTodayBtn(int key)
    {
        List<Data_ShopInfo> shopInfoList = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(Singleton<GameInstance>.instance.shopInfo.today_product_list[key].shop_id));

        if (shopInfoList == null) return;

        Data_ShopInfo _todayShopInfo = shopInfoList[0];
        TodayProduct _todayProductBaseInfo = Singleton<GameInstance>.instance.shopInfo.today_product_list[key];

        int cur_level = 1;
        int qty = 0;
        float max = 0;
        float currentValue = 0;
        float inc_value = 0;

        // Three temporary objects with Image components hold the icon and frame sprites chosen
        // below; they are destroyed at the end of the method.
        GameObject IconObj = new GameObject();
        IconObj.AddComponent<Image>();
        GameObject background_outObj = new GameObject();
        background_outObj.AddComponent<Image>();
        GameObject background_inObj = new GameObject();
        background_inObj.AddComponent<Image>();

        // Parts other than character, racket and the three costume parts leave the default
        // progress and empty holder sprites.
        switch (_todayProductBaseInfo.parts)
        {
            case "character":
                CharacterInfo_Base characterInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(_todayProductBaseInfo.item_id));


                if (characterInfo != null)
                {
                    cur_level = characterInfo.level;
                    qty = characterInfo.qty;
                }

                // Progress uses the first level row whose current_level equals the owned level, or
                // level 1 when the item is not owned. Without such a row, the method returns.
                List<Data_Character_levelInfo> _todayCharacterInfo = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level == cur_level);

                if (_todayCharacterInfo.Count <= 0) return;

                // Example: next_level 0 gives qty / MAX with a full gauge; otherwise 4 owned of 10
                // needed gives 4 / 10.
                if (_todayCharacterInfo[0].next_level == 0)
                {
                    _showCurrentNum = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    _showCurrentNum = qty + " / " + _todayCharacterInfo[0].need_qty;
                    max = _todayCharacterInfo[0].need_qty; currentValue = qty;
                }

                IconObj.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>(_todayShopInfo.icon_res);

                // inc_value is passed to the popup as Inc_value: 0.5 for characters and 0.8 for
                // rackets and costumes.
                inc_value = .5f;
                // Characters use the fixed rare frames, as on the limited card's back face.
                background_outObj.GetComponent<Image>().sprite = SettingResources.rewardOutBg_rare;
                background_inObj.GetComponent<Image>().sprite = SettingResources.rewardInBg_rare;
                break;
            case "racket":
                Racket racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(_todayProductBaseInfo.item_id));

                if (racket != null)
                {
                    cur_level = racket.level;
                    qty = racket.qty;
                }

                List<Data_Costume_levelInfo> _todayracketProdInfo = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.current_level == cur_level);

                if (_todayracketProdInfo.Count <= 0) return;

                if (_todayracketProdInfo[0].next_level == 0)
                {
                    _showCurrentNum = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    _showCurrentNum = qty + " / " + _todayracketProdInfo[0].need_qty;
                    max = _todayracketProdInfo[0].need_qty; currentValue = qty;
                }

                // The item's table row comes from the owned racket's id when the racket is owned,
                // or from the product's item_id otherwise; its grade picks the frames.
                Data_RacketInfo _racketInfo = null;
                if (racket == null)
                {
                    _racketInfo = DataManager.Instance.GetData<Data_RacketInfo>(_todayProductBaseInfo.item_id);
                }
                else
                {
                    _racketInfo = DataManager.Instance.GetData<Data_RacketInfo>(racket.racket_id);
                }

                IconObj.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>(_todayShopInfo.icon_res);


                inc_value = .8f;
                SettingResources.SettingRewardGrade(_racketInfo.grade, background_outObj.GetComponent<Image>(), background_inObj.GetComponent<Image>());

                break;
            case "head":
            case "body":
            case "costume":
                Network.Packet.Costume costume = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(_todayProductBaseInfo.item_id));

                if (costume != null)
                {
                    cur_level = costume.level;
                    qty = costume.qty;
                }

                List<Data_Costume_levelInfo> _todaycostumeInfo = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.current_level == cur_level);

                if (_todaycostumeInfo.Count <= 0) return;

                if (_todaycostumeInfo[0].next_level == 0)
                {
                    _showCurrentNum = qty + " / " + "MAX";
                    max = 1; currentValue = 1;
                }
                else
                {
                    _showCurrentNum = qty + " / " + _todaycostumeInfo[0].need_qty;
                    max = _todaycostumeInfo[0].need_qty; currentValue = qty;
                }

                // Costume frames are chosen the same way, from the owned costume's row or from the
                // product's item_id.
                Data_CostumeInfo _costumeInfo = null;
                if (costume == null)
                {
                    _costumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(_todayProductBaseInfo.item_id);
                }
                else
                {
                    _costumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(costume.costume_id);
                }

                IconObj.GetComponent<Image>().sprite = ResourceManager.Load<Sprite>(_todayShopInfo.icon_res);

                inc_value = .8f;
                SettingResources.SettingRewardGrade(_costumeInfo.grade, background_outObj.GetComponent<Image>(), background_inObj.GetComponent<Image>());

                break;
        }

        int myMonetary = 0;
        string myMonetaryName = null;
        // confirm_monetary starts at 0 here, so an unknown currency uses sprite 0 with a balance
        // of 0.
        int confirm_monetary = 0;

        if (_todayShopInfo.currency == "gold")
        {
            myMonetary = UI_top.instance.totalGold;
            myMonetaryName = "gold_name";
            confirm_monetary = 0;
        }
        else if (_todayShopInfo.currency == "cash")
        {
            myMonetary = UI_top.instance.totalCash;
            myMonetaryName = "cash_name";
            confirm_monetary = 1;
        }

        // Example: a price of 800 with 500 gold shows 500 / 800 and uses the full price as the
        // first parameter.
        if (myMonetary < _todayProductBaseInfo.price)
        {
            var popup = new Popup.ShortageMonetary()
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = myMonetaryName,
                Message = "Sys_popup_Lackmoney",
                S_First_Param = _todayProductBaseInfo.price.ToString(),
                S_Second_Param = myMonetaryName,
                Gage_MaxValue = _todayProductBaseInfo.price,
                Gage_Value = myMonetary,
                Qty = myMonetary + " / " + _todayProductBaseInfo.price,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                MonetaryKind = _todayShopInfo.currency
            };

            popup.Popup(ok =>
            {
                if (ok)
                {

                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }
        else
        {
            // The product quantity is rendered with UI_ItemGet and read back for Get_Qty.
            temp_package_get_text.SetText("UI_ItemGet", _todayProductBaseInfo.qty);
            var popup = new Popup.InfoShop()
            {
                Title = _todayShopInfo.name_code, // 이름.
                FirstBtn_Txt = _todayProductBaseInfo.price.ToString(),
                BG_Out = background_outObj.GetComponent<Image>().sprite,
                BG_In = background_inObj.GetComponent<Image>().sprite,
                Icon = IconObj.GetComponent<Image>().sprite,// 이미지.
                Gage_MaxValue = max,
                Gage_Value = currentValue,
                Cur_Qty = _showCurrentNum,
                Get_Qty = temp_package_get_text.text,
                Inc_value = inc_value,
                Monetary = SettingResources.monetorySprite[confirm_monetary]
            };


            popup.Popup((ok) =>
            {
                if (ok)
                {
                    UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                    UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                    P_BuyTodayProd.Req _BuyTodayProdReq = new P_BuyTodayProd.Req();
                    _BuyTodayProdReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    // shop_id is read from the list again, by key, at the moment OK is pressed.
                    _BuyTodayProdReq.shop_id = Singleton<GameInstance>.instance.shopInfo.today_product_list[key].shop_id;

                    NetInterfaceApi.instance.BuyTodayProd(_BuyTodayProdReq, (_BuyTodayProdRes) =>
                    {
                        if (_BuyTodayProdRes.result != ENET_ERRORCODE.EC_SUCCESS)
                        {
                            print("#network# NetInterfaceApi.instance.P_BuyLimitedProd:" + _BuyTodayProdRes.result);
                            if (_BuyTodayProdRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var popup1 = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup1.Popup((ok1) =>
                                {
                                    /*playstore 주소.*/
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                });
                                PopupManager.Instance.Push(popup1, true);
                            }
                            else
                            {
                                // Any other error reuses the shortage layout, with the gap between
                                // price and balance as its first parameter.
                                var popup2 = new Popup.ErrorCode()
                                {
                                    Error_code = _BuyTodayProdRes.result,
                                    Cur_ui = UiId.UISectionShopManagement,
                                    Message = "Sys_popup_Lackmoney",
                                    S_First_Param = (_todayProductBaseInfo.price - myMonetary).ToString(),
                                    S_Second_Param = myMonetaryName,
                                    Gage_MaxValue = _todayProductBaseInfo.price,
                                    Gage_Value = myMonetary,
                                    Qty = myMonetary + " / " + _todayProductBaseInfo.price,
                                    Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                    MonetaryKind = _todayShopInfo.currency
                                };
                                popup2.Popup(ok_1 =>
                                {
                                    if (ok_1)
                                    {

                                    }
                                });
                                PopupManager.Instance.Push(popup2, isTopHide: false);
                            }
                        }
                        else
                        {
                            List<TodayProduct> tempTodayList = Singleton<GameInstance>.instance.shopInfo.today_product_list;
                            RewardProduction show_rewards = null;

                            show_rewards = new RewardProduction(_BuyTodayProdRes.reward_item);

                            // The slot is redrawn from the cached counts of product key, with -1
                            // meaning unlimited.
                            if (tempTodayList[key].sell_count > tempTodayList[key].buy_count || tempTodayList[key].sell_count == -1)
                            {
                                print("_todayProductBase[key].sell_count ==> " + tempTodayList[key].sell_count);
                                print(" _todayProductBase[key].buy_count  ==> " + tempTodayList[key].buy_count);

                                todayPrice[key].gameObject.SetActive(true);
                                todayCurrency[key].gameObject.SetActive(true);
                                todaySoldOutText[key].gameObject.SetActive(false);
                                todaySoldOut[key].gameObject.SetActive(false);

                                Transform[] temp = todayRootProd[key].GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf.GetComponent<Image>() != null)
                                    {
                                        tf.GetComponent<Image>().material = null;
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = null;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = true;
                                    }
                                }
                            }
                            else if (tempTodayList[key].sell_count <= tempTodayList[key].buy_count)
                            {
                                print("_todayProductBase[key].sell_count ==> " + tempTodayList[key].sell_count);
                                print(" _todayProductBase[key].buy_count  ==> " + tempTodayList[key].buy_count);

                                todayPrice[key].gameObject.SetActive(false);
                                todayCurrency[key].gameObject.SetActive(false);
                                todaySoldOutText[key].gameObject.SetActive(true);
                                todaySoldOut[key].gameObject.SetActive(true);

                                Transform[] temp = todayRootProd[key].GetComponentsInChildren<Transform>();
                                foreach (Transform tf in temp)
                                {
                                    if (tf.GetComponent<Image>() != null && tf.gameObject != todaySoldOut[key].gameObject)
                                    {
                                        tf.GetComponent<Image>().material = UILobby.instance.grayScale;
                                        // lobby grayScale 이용
                                    }
                                    if (tf.GetComponent<Text>() != null)
                                    {
                                        tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                                    }
                                    if (tf.GetComponent<Button>() != null)
                                    {
                                        tf.GetComponent<Button>().enabled = false;
                                    }
                                }
                            }
                        }
                    });
                }
                else
                {
                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }
        // The popup already holds the sprites, so the temporary holder objects can be removed.
        // Destroy removes the objects, not the sprite assets. It runs right after Push, without
        // waiting for the popup to close.
        if (IconObj != null)
        {
            Destroy(IconObj);
        }
        if (background_inObj != null)
        {
            Destroy(background_inObj);
        }
        if (background_outObj != null)
        {
            Destroy(background_outObj);
        }
    }

    /// <summary>
    /// Pays to refresh the daily products. The cost comes from the first table row in the
    /// today_refresh category, and a shortage popup or a one-button confirm follows. On success the
    /// balances are redisplayed and every daily slot is redrawn.
    /// </summary>
    public void OnClickRefreshTodayBtn()
    {
        Data_ShopInfo _shopRefreshInfo = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_category.Equals("today_refresh"))[0];

        int price_temp = _shopRefreshInfo.price;

        P_RefreshTodayShop.Req _RefreshTodayReq = new P_RefreshTodayShop.Req();
        _RefreshTodayReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

        int confirm_monetary = -1;
        int myMonetary = 0;

        string myMonetaryName = null;

        // Any currency other than gold or cash leaves confirm_monetary at -1 and the balance at 0.
        if (_shopRefreshInfo.currency == "gold")
        {
            confirm_monetary = 0;
            myMonetary = UI_top.instance.totalGold;
            myMonetaryName = "gold_name";
        }
        else if (_shopRefreshInfo.currency == "cash")
        {
            confirm_monetary = 1;
            myMonetary = UI_top.instance.totalCash;
            myMonetaryName = "cash_name";
        }

        // Example: a refresh cost of 50 with 30 cash shows 30 / 50 in the shortage popup.
        if (myMonetary < _shopRefreshInfo.price)
        {
            var popup = new Popup.ShortageMonetary()
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = myMonetaryName,
                Message = "Sys_popup_Lackmoney",
                S_First_Param = _shopRefreshInfo.price.ToString(),
                S_Second_Param = myMonetaryName,
                Gage_MaxValue = _shopRefreshInfo.price,
                Gage_Value = myMonetary,
                Qty = myMonetary + " / " + _shopRefreshInfo.price,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                MonetaryKind = _shopRefreshInfo.currency
            };
            popup.Popup(ok =>
            {
                if (ok)
                {
                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }
        else
        {
            // The confirm popup shows the cost with group separators on its only button.
            var popup = new Popup.OneButton()
            {
                Title = "UI_Shop_Daily", // 이름.
                Message = "Shop_Today_Refresh",
                Monetary = SettingResources.monetorySprite[confirm_monetary],
                FirstBtn_Txt = price_temp.ToString("N0"),
            };
            popup.Popup((ok) =>
            {
                if (ok)
                {
                    // These saved pre-request balances are what SettingMonetary receives after a
                    // successful refresh.
                    UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                    UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                    NetInterfaceApi.instance.RefreshTodayShop(_RefreshTodayReq, (_RefreshTodayRes) =>
                    {
                        if (_RefreshTodayRes.result != ENET_ERRORCODE.EC_SUCCESS)
                        {
                            print("#network# NetInterfaceApi.instance._RefreshTodayRes:" + _RefreshTodayRes.result);
                            if (_RefreshTodayRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var popup1 = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup1.Popup((ok1) =>
                                {
                                    /*playstore 주소.*/
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                });
                                PopupManager.Instance.Push(popup1, true);
                            }
                            else
                            {
                                // Any other error reuses the shortage layout, with the gap between
                                // cost and balance as its first parameter.
                                var popup2 = new Popup.ErrorCode()
                                {
                                    Error_code = _RefreshTodayRes.result,
                                    Cur_ui = UiId.UISectionShopManagement,
                                    Message = "Sys_popup_Lackmoney",
                                    S_First_Param = (_shopRefreshInfo.price - myMonetary).ToString(),
                                    S_Second_Param = myMonetaryName,
                                    Gage_MaxValue = _shopRefreshInfo.price,
                                    Gage_Value = myMonetary,
                                    Qty = myMonetary + " / " + _shopRefreshInfo.price,
                                    Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                    MonetaryKind = _shopRefreshInfo.currency
                                };
                                popup2.Popup(ok_1 =>
                                {
                                    if (ok_1)
                                    {

                                    }
                                });
                                PopupManager.Instance.Push(popup2, isTopHide: false);
                            }
                        }
                        else
                        {
                            UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
                            // Slots are redrawn from today_product_list as it stands when the
                            // response arrives; this callback does not write the list. Unlike
                            // TodayShopList, it leaves the hot, new and sale badges and todayToDt
                            // unchanged.
                            List<TodayProduct> _productBase = Singleton<GameInstance>.instance.shopInfo.today_product_list;
                            for (int i = 0; i < _productBase.Count; i++)
                            {
                                todayPrice[i].text = _productBase[i].price.ToString("N0");
                                todayBuy_count[i] = _productBase[i].buy_count;
                                todaySell_count[i] = _productBase[i].sell_count;

                                List<Data_ShopInfo> shopInfoList = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(_productBase[i].shop_id));
                                Data_ShopInfo tempShopInfoList = shopInfoList[0];

                                if (tempShopInfoList == null) return;

                                todayItemImg[i].sprite = Resources.Load<Sprite>(tempShopInfoList.icon_res);
                                todayItemLabel[i].SetText(tempShopInfoList.name_code);
                                SettingResources.SettingTodayGrade(_productBase[i].parts, tempShopInfoList.product_grade, todayShop_BG[i]);

                                // Each slot uses the same sold-out rule and grey-out steps as
                                // TodayShopList.
                                if (todaySell_count[i] <= todayBuy_count[i])
                                {
                                    todayPrice[i].gameObject.SetActive(false);
                                    todayCurrency[i].gameObject.SetActive(false);
                                    todaySoldOutText[i].gameObject.SetActive(true);
                                    todaySoldOut[i].gameObject.SetActive(true);

                                    Transform[] temp = todayRootProd[i].GetComponentsInChildren<Transform>();
                                    foreach (Transform tf in temp)
                                    {
                                        if (tf.GetComponent<Image>() != null && tf.gameObject != todaySoldOut[i].gameObject)
                                        {
                                            tf.GetComponent<Image>().material = UILobby.instance.grayScale;
                                            // lobby grayScale 이용.
                                        }
                                        if (tf.GetComponent<Text>() != null)
                                        {
                                            tf.GetComponent<Text>().material = UILobby.instance.grayScale;
                                        }
                                        if (tf.GetComponent<Button>() != null)
                                        {
                                            tf.GetComponent<Button>().enabled = false;
                                        }
                                    }
                                }
                                else
                                {
                                    todayPrice[i].gameObject.SetActive(true);
                                    todayCurrency[i].gameObject.SetActive(true);
                                    todaySoldOutText[i].gameObject.SetActive(false);
                                    todaySoldOut[i].gameObject.SetActive(false);

                                    Transform[] temp = todayRootProd[i].GetComponentsInChildren<Transform>();
                                    foreach (Transform tf in temp)
                                    {
                                        if(tf.GetComponent<Image>() != null)
                                        {
                                            tf.GetComponent<Image>().material = null;
                                        }
                                        if(tf.GetComponent<Text>() != null)
                                        {
                                            tf.GetComponent<Text>().material = null;
                                        }
                                        if(tf.GetComponent<Button>() != null)
                                        {
                                            tf.GetComponent<Button>().enabled = true;
                                        }
                                    }
                                }

                                if(_productBase[i].currency == "gold")
                                {
                                    todayCurrency[i].sprite = SettingResources.rewardMonetary_gold;
                                }else if(_productBase[i].currency == "cash")
                                {
                                    todayCurrency[i].sprite = SettingResources.rewardMonetary_cash;
                                }
                            }
                        }
                    });
                }
                else
                {
                }
            });
            PopupManager.Instance.Push(popup, isTopHide: false);
        }

    }
    #endregion
    #endregion

    /// <summary>
    /// //상점 요소 클릭시 호출 //즉 개봉 버튼, 또는 골드,캐쉬상점 확인.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="index"></param>
    public void OnClickListEntry(GameObject go, int index)
    {
        // Click handler shared by the random box and gold lists; the element's shopItemType
        // decides which purchase path runs.
        UIShopJewelyElement element = go.GetComponent<UIShopJewelyElement>();
        OnElementSelect(element);
    }


    /// <summary>
    /// 상점 요소 선택했을때
    /// </summary>
    /// <param name="element"></param>
    public void OnElementSelect(UIShopJewelyElement element)
    {
        // confirm_monetary picks the currency sprite: 0 for gold and 1 for cash. It stays -1, with
        // a balance of 0, for any other currency. Item types other than RANDOM and GOLD do
        // nothing.
        int confirm_monetary = -1;
        int myMonetary = 0;

        string myMonetaryName = null;


        switch (element.shopItemType)
        {
            case SHOP_ITEM_TYPE.RANDOM:
                #region 언리얼 재화를 세팅.
                if (element._tempProduct.currency == "gold")
                {
                    confirm_monetary = 0;
                    myMonetary = UI_top.instance.totalGold;
                    myMonetaryName = "gold_name";
                }
                else if (element._tempProduct.currency == "cash")
                {
                    confirm_monetary = 1;
                    myMonetary = UI_top.instance.totalCash;
                    myMonetaryName = "cash_name";
                }
                #endregion

                #region 구매와 그에 따른 재화를 확인하여 체크한다.
                // Example: a 300-cash box with 120 cash gives a first parameter of 180, the gap,
                // unlike the package and limited shortage popups, which show the full price.
                if (myMonetary < element._tempProduct.price)
                {
                    var popup = new Popup.ShortageMonetary()
                    {
                        Title = "Sys_popup_Lackmoney_title",
                        Title_Param = myMonetaryName,
                        Message = "Sys_popup_Lackmoney",
                        S_First_Param = (element._tempProduct.price - myMonetary).ToString(),
                        S_Second_Param = myMonetaryName,
                        Gage_MaxValue = element._tempProduct.price,
                        Gage_Value = myMonetary,
                        Qty = myMonetary + " / " + element._tempProduct.price,
                        FirstBtn_Txt = "UI_Confirm",
                        SecondBtn_Txt = "UI_gotoShop",
                        Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                        MonetaryKind = element._tempProduct.currency
                    };

                    popup.Popup(ok =>
                    {
                        if (ok)
                        {

                        }
                    });
                    PopupManager.Instance.Push(popup, isTopHide: false);

                }
                else // 구매
                {
                    // The confirm popup shows the entry's displayed price text and item image.
                    var popup = new Popup.InfoElement()
                    {
                        Title = "UI_ShopCtg_Raffle", // 프로덕트 네임
                        Message = "Shop_Popup_confirm",
                        S_First_Param = "UI_ShopCtg_Raffle", // 구매상품
                        Monetary = SettingResources.monetorySprite[confirm_monetary], // 언리얼 재화
                        FirstBtn_Txt = element.price.text,
                        BG_Out = null,
                        BG_In = null,
                        Icon = element.itemImg.sprite,// 이미지.
                        Inc_value = .25f,
                    };

                    popup.Popup((ok) =>
                    {
                        if (ok)
                        {
                            /*구버전 재화 저장.*/
                            UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                            UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                            /*content 전송.*/
                            P_BuyRandomProd.Req _BuyRandomProdReq = new P_BuyRandomProd.Req();
                            _BuyRandomProdReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                            _BuyRandomProdReq.shop_id = element.shop_id;

                            // On any error the upgrade or error popup is shown, and the callback
                            // returns before the show is built.
                            NetInterfaceApi.instance.BuyRandomProd(_BuyRandomProdReq, (_BuyRandomProdRes) =>
                            {
                                if (_BuyRandomProdRes.result != ENET_ERRORCODE.EC_SUCCESS)
                                {
                                    print("#network# NetInterfaceApi.instance._BuyRandomProdRes:" + _BuyRandomProdRes.result);
                                    if (_BuyRandomProdRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                                    {
                                        var popup1 = new Popup.OneButton()
                                        {
                                            Title = "UI_VersionUpdate ",
                                            Message = "Sys_popup_versionUpdate",
                                            Monetary = null,
                                            FirstBtn_Txt = "UI_Confirm",
                                        };
                                        popup1.Popup((ok1) =>
                                        {
                                            /*playstore 주소.*/
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                        });
                                        PopupManager.Instance.Push(popup1, true);
                                    }
                                    else
                                    {
                                        var popup2 = new Popup.ErrorCode()
                                        {
                                            Error_code = _BuyRandomProdRes.result,
                                            Cur_ui = UiId.UISectionShopManagement,
                                            Message = "Sys_popup_Lackmoney",
                                            S_First_Param = (element._tempProduct.price - myMonetary).ToString(),
                                            S_Second_Param = myMonetaryName,
                                            Gage_MaxValue = element._tempProduct.price,
                                            Gage_Value = myMonetary,
                                            Qty = myMonetary + " / " + element._tempProduct.price,
                                            Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                            MonetaryKind = element._tempProduct.currency
                                        };
                                        popup2.Popup(ok_1 =>
                                        {
                                            if (ok_1)
                                            {
                                            }
                                        });
                                        PopupManager.Instance.Push(popup2, isTopHide: false);
                                    }
                                    return;
                                }

                                #region 랜덤 박스 보상 오픈.
                                // Spawns the reward show under the Show object, at zero local
                                // position and unit scale. A zero sizeDelta makes its rect match
                                // the area between its anchors.
                                GameObject _randomBoxShow = Instantiate(show_randombox);

                                if (show_object != null)
                                {
                                    _randomBoxShow.transform.SetParent(show_object);
                                }

                                _randomBoxShow.transform.localPosition = Vector3.zero;
                                _randomBoxShow.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                                _randomBoxShow.transform.localScale = Vector3.one;

                                // The show receives the rewards and the shared scene references in
                                // the same frame it is spawned, so they are in place before its
                                // Start runs but after its Awake.
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_reward_items = _BuyRandomProdRes.reward_item;
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_mainCam_Pos = mainCam_Pos;
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_randomBox_show = randomBox_show;
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_top_UI = top_UI;
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_truck = truck;
                                _randomBoxShow.GetComponent<Show_RandomBox>().receive_shop_enable = shop_enable;

                                skip_btn.SetActive(true);
                                // Every box is hidden, then one is chosen by product_grade: grade
                                // 1 uses random_boxs[0], up to grade 4 with random_boxs[3]. Any
                                // other grade leaves receive_random_box unset.
                                for (int i = 0; i < random_boxs.Count; i++)
                                {
                                    random_boxs[i].SetActive(false);
                                }
                                Data_ShopInfo data_ShopInfo = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals(element.shop_id));

                                switch (data_ShopInfo.product_grade)
                                {
                                    case 1:
                                        _randomBoxShow.GetComponent<Show_RandomBox>().receive_random_box = random_boxs[0];
                                        break;
                                    case 2:
                                        _randomBoxShow.GetComponent<Show_RandomBox>().receive_random_box = random_boxs[1];
                                        break;
                                    case 3:
                                        _randomBoxShow.GetComponent<Show_RandomBox>().receive_random_box = random_boxs[2];
                                        break;
                                    case 4:
                                        _randomBoxShow.GetComponent<Show_RandomBox>().receive_random_box = random_boxs[3];
                                        break;
                                }
                                // Shop content is hidden while the show plays; the show holds the
                                // same object as receive_shop_enable.
                                shop_enable.SetActive(false);
                                #endregion
                            });
                        }
                        else
                        {

                        }
                    });
                    PopupManager.Instance.Push(popup, isTopHide: false);
                }
                #endregion

                break;

            // Gold products go through the same checks and popups with their own title and an
            // Inc_value of 0.5. On success they only start a RewardProduction.
            case SHOP_ITEM_TYPE.GOLD:
                #region 언리얼 재화를 세팅.
                if (element._tempProduct.currency == "gold")
                {
                    confirm_monetary = 0;
                    myMonetary = UI_top.instance.totalGold;
                    myMonetaryName = "gold_name";
                }
                else if (element._tempProduct.currency == "cash")
                {
                    confirm_monetary = 1;
                    myMonetary = UI_top.instance.totalCash;
                    myMonetaryName = "cash_name";
                }
                #endregion

                #region 구매와 그에 따른 재화를 확인하여 체크한다.
                // Example: a 1000-gold product with 400 gold gives 400 / 1000 and a first
                // parameter of 600.
                if (myMonetary < element._tempProduct.price)
                {
                    var popup = new Popup.ShortageMonetary()
                    {
                        Title = "Sys_popup_Lackmoney_title",
                        Title_Param = myMonetaryName,
                        Message = "Sys_popup_Lackmoney",
                        S_First_Param = (element._tempProduct.price - myMonetary).ToString(),
                        S_Second_Param = myMonetaryName,
                        Gage_MaxValue = element._tempProduct.price,
                        Gage_Value = myMonetary,
                        Qty = myMonetary + " / " + element._tempProduct.price,
                        FirstBtn_Txt = "UI_Confirm",
                        SecondBtn_Txt = "UI_gotoShop",
                        Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                        MonetaryKind = element._tempProduct.currency
                    };

                    popup.Popup(ok =>
                    {
                        if (ok)
                        {

                        }
                    });
                    PopupManager.Instance.Push(popup, isTopHide: false);

                }
                else // 구매
                {
                    var popup = new Popup.InfoElement()
                    {
                        Title = "UI_ShopCtg_Currency", // 프로덕트 네임
                        Message = "Shop_Popup_confirm",
                        S_First_Param = "UI_ShopCtg_Currency", // 구매상품
                        Monetary = SettingResources.monetorySprite[confirm_monetary], // 언리얼 재화
                        FirstBtn_Txt = element.price.text,
                        BG_Out = null,
                        BG_In = null,
                        Icon = element.itemImg.sprite,// 이미지.
                        Inc_value = .5f,
                    };
                    popup.Popup((ok) =>
                    {
                        if (ok)
                        {
                            /*구버전 재화 저장.*/
                            UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                            UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                            /*content 전송.*/
                            P_BuyGoldProd.Req _BuyGoldProdReq = new P_BuyGoldProd.Req();
                            _BuyGoldProdReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                            _BuyGoldProdReq.shop_id = element.shop_id;

                            NetInterfaceApi.instance.BuyGoldProd(_BuyGoldProdReq, (_BuyGoldProdRes) =>
                            {
                                if (_BuyGoldProdRes.result != ENET_ERRORCODE.EC_SUCCESS)
                                {
                                    print("#network# NetInterfaceApi.instance._BuyGoldProdRes:" + _BuyGoldProdRes.result);
                                    if (_BuyGoldProdRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                                    {
                                        var popup1 = new Popup.OneButton()
                                        {
                                            Title = "UI_VersionUpdate ",
                                            Message = "Sys_popup_versionUpdate",
                                            Monetary = null,
                                            FirstBtn_Txt = "UI_Confirm",
                                        };
                                        popup1.Popup((ok1) =>
                                        {
                                            /*playstore 주소.*/
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                        });
                                        PopupManager.Instance.Push(popup1, true);
                                    }
                                    else
                                    {
                                        var popup2 = new Popup.ErrorCode()
                                        {
                                            Error_code = _BuyGoldProdRes.result,
                                            Cur_ui = UiId.UISectionShopManagement,
                                            Message = "Sys_popup_Lackmoney",
                                            S_First_Param = (element._tempProduct.price - myMonetary).ToString(),
                                            S_Second_Param = myMonetaryName,
                                            Gage_MaxValue = element._tempProduct.price,
                                            Gage_Value = myMonetary,
                                            Qty = myMonetary + " / " + element._tempProduct.price,
                                            Monetary_Sprite = SettingResources.monetorySprite[confirm_monetary],
                                            MonetaryKind = element._tempProduct.currency
                                        };

                                        popup2.Popup(ok_1 =>
                                        {
                                            if (ok_1)
                                            {
                                            }
                                        });
                                        PopupManager.Instance.Push(popup2, isTopHide: false);
                                    }
                                }
                                else
                                {
                                    RewardProduction show_rewards = null;
                                    show_rewards = new RewardProduction(_BuyGoldProdRes.reward_item);
                                }
                            });
                        }
                        else
                        {

                        }
                    });
                    PopupManager.Instance.Push(popup, isTopHide: false);
                }
                #endregion
                break;
        }
    }

    #region RamdomBox
    /// <summary>
    /// Jumps the truck and the box-show animations to their end through AnimUtil.
    /// </summary>
    public void SkipRandomBox()
    {
        AnimUtil.SetPositionToEnd(truck, true);
        AnimUtil.SetPositionToEnd(randomBox_show.GetComponent<Animation>(), true);
    }

    /// <summary>
    /// IAP initialisation callbacks subscribed in OnEnableUI; both take no action.
    /// </summary>
    public void OnInitialized()
    {
    }

    public void OnInitializeFailed(string error)
    {
    }

    /// <summary>
    /// Handles a store purchase result. Failures are ignored. Successes are reported to
    /// IAPManager.PostProcessPurchase with the product id and a platform code: G on Android and W
    /// elsewhere. The server callback takes no action.
    /// </summary>
    public void OnProcessPurchase(bool success, string id)
    {
        if (!success) {
            return;
        }

        string os = Application.platform == RuntimePlatform.Android ? "G" : "W";
        IAPManager.instance.PostProcessPurchase(id, os,
        (server_success, result) =>
        {
            if (server_success)
            {

            }
            else
            {

            }
        }
        );
    }
    #endregion

    #region  navigation bar
    /// <summary>
    /// Navigation: every button clears UI_top.skill_save_slot. This one fades out for half a
    /// second, closes this section with no result, and opens team management; if that screen
    /// returns a non-empty char_id, character management opens for it.
    /// </summary>
    public void OnClickCharSection()
    {
        UI_top.instance.skill_save_slot = 0;
        EffectScreenController.instance.StartFadeOut(.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true, false).SetResultCb<UISectionTeamUiResult>((r) =>
            {

                if (!string.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement,
                    new UISectionCharUiParam(r.char_id, r.ci, r.char_info));
                }
            });
        });
    }

    public void OnClickShopSection()
    {
        UI_top.instance.skill_save_slot = 0;

        // Closes this section and activates the same section id again.
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
    }

    public void OnClickSocialSection()
    {
        UI_top.instance.skill_save_slot = 0;

        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
    }

    /// <summary>
    /// The timeline and pet buttons only clear the skill slot.
    /// </summary>
    public void OnClickTimelineSection()
    {
        UI_top.instance.skill_save_slot = 0;
    }

    public void OnClickPetSection()
    {
        UI_top.instance.skill_save_slot = 0;
    }

    /// <summary>
    /// Toggles the slide menu: with clip 1 current it plays clip 0, otherwise it plays clip 1.
    /// </summary>
    public void OnClickMenuBtn()
    {
        if (menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    /// <summary>
    /// Fades out for half a second, then closes this section and opens the main section.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        UI_top.instance.skill_save_slot = 0;

        EffectScreenController.instance.StartFadeOut(.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
        });
    }
    #endregion
}
