/*
 * Lobby controller that registers itself as a static instance, calls Back on Escape and runs the
 * nickname flow. On start, a nickname still containing "#new#" starts a guide and a nickname
 * prompt. That prompt loops back on itself until a name passes the local checks: no word from the
 * bad-word table and at least two characters. SettingNickName then sends a change request to the
 * server. OpenNickNamePopup is the priced rename popup, and validation failures inside
 * SettingNickName reopen it. On server success the top bar's money and nickname are refreshed and
 * the main screen's guide continues; on failure an update prompt or an error popup is shown.
 */
using Network;
using Network.Protocols;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class UILobby : MonoBehaviour
{
    /// <summary>
    /// Read from SettingResources on every access rather than stored here.
    /// </summary>
    public Material grayScale
    {
        get { return SettingResources.gray_scale; }
    }
    public static UILobby instance = null;

    public RectTransform leaderIcon;
    public RectTransform leaderIconPos;

    public UISectionBase[] sections;

    public RectTransform panelPlayerInfo;

    public Transform cam;

    [Range(0, 80)]
    public float sensitivity;

    [Header("Highlight")]
    public GameObject[] highlight = null;

    void Awake()
    {
        // Only the first lobby becomes the instance, and only that lobby clears it on destroy.
        if (instance == null)
        {
            instance = this;
        }
    }
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Start()
    {
        leaderIcon.gameObject.SetActive(false);

        // Running from Start means this happens after Awake has registered the instance.
        FirstEnterNickName();
    }

    void LateUpdate()
    {
        // In Unity the Android back button also reports KeyCode.Escape, so it calls Back as well.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    void FirstEnterNickName()
    {
        // While the stored nickname holds "#new#", every exit calls FirstEnterNickName again:
        // cancel, a banned word or a too-short name. The prompt keeps reappearing until a name
        // reaches SettingNickName.
        if (Singleton<GameInstance>.instance.myInfo.nick.Contains("#new#"))
        {
            GuideManager.ActiveGuide("tutorial_02", null);
            // No currency icon is given here, unlike the priced popup built by OpenNickNamePopup.
            Popup.NickName nick = new Popup.NickName()
            {
                Title = "UI_Nicknam",
                Message = "UI_NicknameChange2",
                FirstBtn_Txt = "UI_Confirm",
                Monetary = null
            };
            nick.Popup((bool ok) =>
            {
                if (ok)
                {
                    // The typed name is read from the Popup_NickName found in the scene, which
                    // must still exist when this callback runs.
                    Popup_NickName p_nick = FindObjectOfType<Popup_NickName>();

                    Data_BadwordInfo[] bad_word = DataManager.Instance.GetDataTable<Data_BadwordInfo>();

                    // Substring match: a banned word appearing anywhere in the name rejects it,
                    // including inside a longer name.
                    for (int i = 0; i < bad_word.Length; i++)
                    {
                        if (p_nick.changNickName.text.Contains(bad_word[i].word))
                        {
                            Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_BAN };
                            popup.Popup((bool ok2) =>
                            {
                                FirstEnterNickName();
                            });
                            PopupManager.Instance.Push(popup);
                            return;
                        }
                    }

                    // An empty name and a one-character name both give EC_NICK_LENGH; two or more
                    // characters pass on to SettingNickName, which repeats both checks before
                    // sending.
                    if (string.IsNullOrEmpty(p_nick.changNickName.text))
                    {
                        Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_LENGH };
                        popup.Popup((bool ok2) =>
                        {
                            FirstEnterNickName();
                        });
                        PopupManager.Instance.Push(popup);
                    }
                    else if (p_nick.changNickName.text.Length < 2)
                    {
                        Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_LENGH };
                        popup.Popup((bool ok2) =>
                        {
                            FirstEnterNickName();
                        });
                        PopupManager.Instance.Push(popup);
                    }
                    else
                    {
                        SettingNickName();
                    }
                }
                else
                {
                    FirstEnterNickName();
                }
            });
            PopupManager.Instance.Push(nick);
            // Returning here skips UI_top.SettingNick; the success path in SettingNickName calls
            // it once the name has changed.
            return;
        }

        UI_top.instance.SettingNick();
    }

    public void OpenNickNamePopup()
    {
        // Uses the first shop row whose category is "name_change"; its currency chooses the icon
        // index, 0 for "gold" and 1 for anything else.
        Data_ShopInfo price_data = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_category.Equals("name_change"))[0];

        if (price_data == null)
            return;

        int btn_gold = -1;

        if (price_data.currency == "gold")
            btn_gold = 0;
        else
            btn_gold = 1;

        Popup.NickName p_nickName = new Popup.NickName()
        {
            Title = "UI_Nicknam",
            Message = "UI_NicknameChange2",
            FirstBtn_Txt = price_data.price.ToString(),
            Monetary = SettingResources.monetorySprite[btn_gold],
        };

        // Only confirm goes on to SettingNickName; cancel just closes the popup.
        p_nickName.Popup((bool ok) =>
        {
            if (ok)
            {
                SettingNickName();
            }
            else
            {
            }
        });
        PopupManager.Instance.Push(p_nickName);
    }

    private void SettingNickName()
    {
        // The shop row is kept so the error popup can show its price against the player's cash.
        Data_ShopInfo _shopInfo = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_category.Equals("name_change"))[0];
        Popup_NickName p_nick = FindObjectOfType<Popup_NickName>();

        Data_BadwordInfo[] bad_word = DataManager.Instance.GetDataTable<Data_BadwordInfo>();

        for (int i = 0; i < bad_word.Length; i++)
        {
            // A banned word here, and the length failures below, reopen the priced popup rather
            // than the first-entry prompt, even when reached from FirstEnterNickName.
            if (p_nick.changNickName.text.Contains(bad_word[i].word))
            {
                Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_BAN };
                popup.Popup((bool ok) =>
                {
                    OpenNickNamePopup();
                });
                PopupManager.Instance.Push(popup);
                return;
            }
        }

        if (string.IsNullOrEmpty(p_nick.changNickName.text)
            || p_nick.changNickName.text.Length < 2)
        {
            ClientErrorNicknameDetection(p_nick);
        }
        else
        {
            // Gold and cash are read from the top bar before the request and are passed to
            // SettingMonetary once the server reports success.
            UI_top.instance.pre_gold = UI_top.instance.SettingGold();
            UI_top.instance.pre_cash = UI_top.instance.SettingCash();
            //클라이언트 닉네임 변경
            P_ChangeNick.Req req = new P_ChangeNick.Req();
            req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            req.nick = p_nick.changNickName.text;

            NetInterfaceApi.instance.ChangeNick(req,
                (P_ChangeNick.ResCallback ChangeNickRes) =>
                {
                    // A null response ends the flow with no popup.
                    if (ChangeNickRes == null)
                    {
                        return;
                    }

                    if (ChangeNickRes.result != ENET_ERRORCODE.SUCCESS)
                    {
                        print("#network# NetInterfaceApi.instance._ChangeNickRes:" + ChangeNickRes.result);

                        // EC_NEED_UPGRADE shows a one-button prompt whose confirm opens a store
                        // page; it is pushed with the extra true argument.
                        if (ChangeNickRes.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton()
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            popup.Popup((bool ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                        else
                        {
                            // Every other error code shows the lack-of-money message. The
                            // shortfall is price minus total cash: a price of 100 with 30 cash
                            // shows 70, and the gauge shows "30 / 100".
                            Popup.ErrorCode popup = new Popup.ErrorCode()
                            {
                                Error_code = ChangeNickRes.result,
                                Cur_ui = UiId.UISectionMainManagement,

                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (_shopInfo.price - UI_top.instance.totalCash).ToString(),
                                S_Second_Param = "cash_name",

                                Gage_MaxValue = _shopInfo.price,
                                Gage_Value = UI_top.instance.totalCash,
                                Qty = UI_top.instance.totalCash + " / " + _shopInfo.price,
                                Monetary_Sprite = SettingResources.rewardMonetary_cash,
                                MonetaryKind = "cash",
                            };
                            popup.Popup((bool ok) =>
                            {
                                // Both answers act the same: a player whose nickname still holds
                                // "#new#" goes back to the first-entry prompt, and anyone else
                                // just sees the popup close.
                                if (ok)
                                {
                                    if (Singleton<GameInstance>.instance.myInfo.nick.Contains("#new#"))
                                    {
                                        FirstEnterNickName();
                                    }
                                    else
                                    {
                                    }
                                }
                                else
                                {
                                    if (Singleton<GameInstance>.instance.myInfo.nick.Contains("#new#"))
                                    {
                                        FirstEnterNickName();
                                    }
                                    else
                                    {
                                    }
                                }
                            });
                            PopupManager.Instance.Push(popup);
                        }
                    }
                    else
                    {

                        UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);

                        UI_top.instance.SettingNick();

                        // The main section is fetched so the out-of-game guide can continue on it
                        // after the rename.
                        UiCtrl main = UIManager.instance.GetUi(UiId.UISectionMainManagement);
                        OutGameGuideManager.instance.OnGameGuide(main);
                    }
                });
        }
    }

    /// <summary>
    /// Shows EC_NICK_LENGH for an empty or one-character name and reopens the priced popup once it
    /// is dismissed; any other name produces no popup.
    /// </summary>
    private void ClientErrorNicknameDetection(Popup_NickName p_nick)
    {
        if (string.IsNullOrEmpty(p_nick.changNickName.text))
        {
            Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_LENGH };
            popup.Popup((bool ok) => {
                OpenNickNamePopup();
            });
            PopupManager.Instance.Push(popup);
        }
        else if (p_nick.changNickName.text.Length < 2)
        {
            Popup.ErrorCode popup = new Popup.ErrorCode() { Error_code = ENET_ERRORCODE.EC_NICK_LENGH };
            popup.Popup((bool ok) => {
                OpenNickNamePopup();
            });
            PopupManager.Instance.Push(popup);
        }
    }

    public void ShowSection(UI_SECTION section, bool isRestore = false)
    {
    }

    public UISectionBase GetSection(UI_SECTION section)
    {
        return null;
    }

    public UI_SECTION GetCurSection()
    {
        return UI_SECTION.DEFAULT;
    }

    public void Back()
    {
    }
}
