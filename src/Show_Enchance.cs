/*
 * Shows the result of levelling up a character, racket, costume or accessory. PreDataInfo first
 * fills the panel from the item's current state and then sends the level-up request. A failed
 * reply shows either an update-required popup or a gold-shortfall popup and then destroys the
 * panel. On success the panel's own Sfx starts; its Impact on slot "0" drains the quantity gauge,
 * which then starts a chain of stat counters in the fixed order HP, attack, accuracy, chance, each
 * stage starting the next as it nears its target. The pre_ and after_ fields, speed and goal_count
 * are shared by all these callbacks, and a background click either speeds the show up or, once
 * show_check is set, closes the panel and refreshes the management screen.
 */
using UnityEngine;
using Network;
using Network.Packet;
using Network.Protocols;
using System;
using UnityEngine.UI;

/// <summary>
/// Expects an Sfx component and an Animation component with an Anim_Enhance_01 clip on the same
/// GameObject, because both are fetched from it with GetComponent rather than through inspector
/// fields.
/// </summary>
public class Show_Enchance : MonoBehaviour {
    /// <summary>
    /// Management screen that the panel reports back to for tab refreshes, the doubleCheck flag and
    /// the close logic; it is set in Start and looked up again inside each reply callback if it is
    /// still null there.
    /// </summary>
    private UISectionCharacterManagement charMgr;

    /// <summary>
    /// Threshold shared by every gauge and stat hand-over. Nothing assigns it before a skip, so it
    /// starts at 0 and each stage waits until its counter reaches the target exactly.
    /// OnClickEnchanceShowBG sets it to 100, so a stage then hands over once it is within 100 of
    /// its target, and the gauge triggers once 100 or fewer remain.
    /// </summary>
    private float goal_count;

    /// <summary>
    /// Per-stat effects. SettingAbillity switches all four on, the stage methods start them one
    /// after another, and each one's Impact event starts the tweens for that stat;
    /// OnClickEnchanceShowBG reaches into their Animation components to speed them up.
    /// </summary>
    [Header("Sfx")]
    public Sfx sfx_health;
    public Sfx sfx_atk;
    public Sfx sfx_chance;
    public Sfx sfx_accuracy;

    /// <summary>
    /// Panel widgets. The plain stat texts start at the old value and count up to the new one, the
    /// plus texts show the gain and count down, and element_gauge with element_qty shows the
    /// required quantity draining.
    /// </summary>
    [Header("Setting")]
    public MultiLanguageLabel element_name;
    public Text element_level;
    public Text element_qty;
    public Image element_Img;
    public Image element_grad_out;
    public Image element_grad_in;

    public Text element_hp;
    public Text element_atk;
    public Text element_chance;
    public Text element_accuracy;
    public Slider element_gauge;

    public Text element_plus_hp;
    public Text element_plus_atk;
    public Text element_plus_chance;
    public Text element_plus_accuracy;

    /// <summary>
    /// Snapshot written by the Pre*Setting methods before the request is sent. Every gain label and
    /// every stage compares against these values after truncating them to int; pre_needqty is the
    /// gauge's starting and maximum value.
    /// </summary>
    [Header("Pre_ info")]
    int pre_level;
    float pre_hp;
    float pre_atk;
    float pre_accuracy;
    float pre_chance;
    int pre_qty;
    int pre_needqty;

    /// <summary>
    /// Values read once the server reports success; after minus pre decides which stats animate and
    /// by how much.
    /// </summary>
    [Header("After_ info")]
    int after_level;
    float after_hp;
    float after_atk;
    float after_accuracy;
    float after_chance;

    /// <summary>
    /// Set when the chance stage finishes, or on the first background click that skips ahead; while
    /// it is false, a background click speeds the show up instead of closing it.
    /// </summary>
    [Header("show_check")]
    bool show_check = false;

    /// <summary>
    /// Character-only data. The detail and level row are read before the request for the snapshot,
    /// and after_character_info is read again once the reply reports success.
    /// </summary>
    [Header("Char_info")]
    CharacterInfo_Detail pre_character_info;
    Data_Character_levelInfo pre_character_level_data;
    Data_CharacterInfo pre_dataCharacterInfo;
    CharacterInfo_Detail after_character_info;

    /// <summary>
    /// Like the costume and accessory rows below, this is the first table row whose current_level
    /// matches the item's level when PreDataInfo ran; the lookup assumes at least one row matches.
    /// </summary>
    [Header("Racket_info")]
    Data_Racket_levelInfo pre_racket_level_data;

    [Header("Costume_info")]
    Data_Costume_levelInfo costume_level_data;

    [Header("Acc_info")]
    Data_Accessary_levelInfo acc_level_data;

    /// <summary>
    /// Timing value passed as both timing arguments to every EANumberTween. It is 1 normally and
    /// 0.1 after a skip click, and because it is passed by value, only tweens started after the
    /// click run with the new value.
    /// </summary>
    private float speed = 1;

    /// <summary>
    /// Caches the management screen that the reply handlers and the close click use.
    /// </summary>
    void Start()
    {
        charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
    }

    #region pre_communication_setting
    /// <summary>
    /// Entry point. It hides the help display, fills the panel from the item's current state
    /// according to its type, then sends the level-up request. The snapshot has to come before
    /// CommunicationServerData so that the pre_ fields hold the old values to diff against. An item
    /// type outside the four cases skips the snapshot and is also ignored by the request switch.
    /// </summary>
    public void PreDataInfo(ITEM_TYPE receive_item_type, LobbyCharacter treatChar, UIElement receive_element)
    {
        UI_top.instance.SettingHelp(false);
        switch (receive_item_type)
        {
            case ITEM_TYPE.CHARACTOR:
                pre_character_info = GameUtil.SetMyCharacterDetail(treatChar.char_Id);
                // Level row for the character's current level; the first match is taken, and its
                // need_qty becomes the gauge's starting value.
                pre_character_level_data = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level.Equals(pre_character_info.level))[0];
                // Static character data, used here for the display name and the icon resource.
                pre_dataCharacterInfo = DataManager.Instance.GetData<Data_CharacterInfo>(pre_character_info.char_id);
                PreCharcterSetting(pre_character_info, pre_character_level_data, pre_dataCharacterInfo);
                break;
            case ITEM_TYPE.RACKET:
                // Same first-match lookup, keyed on the racket's live level.
                pre_racket_level_data = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>(x => x.current_level.Equals(receive_element.racketLiveInfo.level))[0];
                PreRacketSetting(pre_racket_level_data, receive_element);
                break;
            case ITEM_TYPE.COSTUME:
                // Costume level row keyed on the costume's live level; its need_qty seeds the
                // gauge.
                costume_level_data = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.current_level.Equals(receive_element.costumeLiveInfo.level))[0];
                PreCustomeSetting(costume_level_data, receive_element);
                break;
            case ITEM_TYPE.ACCESSARY:
                // Accessory level row keyed on the accessory's live level.
                acc_level_data = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>(x => x.current_level.Equals(receive_element.accLiveInfo.level))[0];
                PreAccSetting(acc_level_data, receive_element);
                break;
        }
        // Runs for every type, after the snapshot above has been written.
        CommunicationServerData(receive_item_type, treatChar, receive_element);
    }

    /// <summary>
    /// Writes the character's pre-level snapshot and displays it. The icon stays at scale 1 and the
    /// gradient is always the rare one, whereas the three item methods scale the icon to 0.8 and
    /// pick the gradient by grade.
    /// </summary>
    void PreCharcterSetting(CharacterInfo_Detail character_info, Data_Character_levelInfo character_level_data, Data_CharacterInfo _dataCharacterInfo)
    {
        element_name.SetText(_dataCharacterInfo.char_name);

        pre_level = character_info.level;
        element_level.text = "Lv " + pre_level;

        pre_qty = character_info.qty;
        pre_needqty = character_level_data.need_qty;
        // Shows need_qty on both sides, so the text starts full, for example 10 / 10, before the
        // gauge drains it.
        element_qty.text = character_level_data.need_qty + " / " + character_level_data.need_qty;

        element_Img.sprite = ResourceManager.Load<Sprite>(_dataCharacterInfo.res_icon);
        element_Img.transform.localScale = Vector3.one;

        pre_hp = character_info.hp;
        pre_atk = character_info.atk;
        pre_accuracy = character_info.accuracy;
        pre_chance = character_info.chance;

        // Stats are stored as floats but shown truncated, so 12.9 displays as 12; every later
        // comparison uses the same truncation.
        element_hp.text = ((int)pre_hp).ToString();
        element_atk.text = ((int)pre_atk).ToString();
        element_accuracy.text = ((int)pre_accuracy).ToString();
        element_chance.text = ((int)pre_chance).ToString();

        element_grad_out.sprite = SettingResources.rewardOutBg_rare;
        element_grad_in.sprite = SettingResources.rewardInBg_rare;
    }

    /// <summary>
    /// Racket snapshot, read from the element's live info and table info; the icon is drawn at 0.8
    /// scale and the gradient follows the racket's grade.
    /// </summary>
    void PreRacketSetting(Data_Racket_levelInfo racket_level_data, UIElement receive_element)
    {
        element_name.SetText(receive_element.racketTableInfo.racket_name);

        pre_level = receive_element.racketLiveInfo.level;
        element_level.text = "Lv " + pre_level;

        pre_qty = receive_element.racketLiveInfo.qty;
        pre_needqty = racket_level_data.need_qty;
        // Same full-gauge text as in the character method, built from the racket level row.
        element_qty.text = racket_level_data.need_qty + " / " + racket_level_data.need_qty;

        element_Img.sprite = ResourceManager.Load<Sprite>(receive_element.racketTableInfo.res_icon);
        element_Img.transform.localScale = Vector3.one * 0.8f;

        pre_hp = receive_element.racketLiveInfo.hp;
        pre_atk = receive_element.racketLiveInfo.atk;
        pre_accuracy = receive_element.racketLiveInfo.accuracy;
        pre_chance = receive_element.racketLiveInfo.chance;

        element_hp.text = ((int)pre_hp).ToString();
        element_atk.text = ((int)pre_atk).ToString();
        element_accuracy.text = ((int)pre_accuracy).ToString();
        element_chance.text = ((int)pre_chance).ToString();

        SettingResources.SettingRewardGrade(receive_element.racketTableInfo.grade, element_grad_out, element_grad_in);
    }

    /// <summary>
    /// Costume counterpart of PreRacketSetting. The level text is built straight from the live
    /// info, which holds the same value as pre_level.
    /// </summary>
    void PreCustomeSetting(Data_Costume_levelInfo costume_level_data, UIElement receive_element)
    {
        element_name.SetText(receive_element.costumeTableInfo.costume_name);

        pre_level = receive_element.costumeLiveInfo.level;
        element_level.text = "Lv " + receive_element.costumeLiveInfo.level;

        pre_qty = receive_element.costumeLiveInfo.qty;
        pre_needqty = costume_level_data.need_qty;
        element_qty.text = costume_level_data.need_qty + " / " + costume_level_data.need_qty;

        element_Img.sprite = ResourceManager.Load<Sprite>(receive_element.costumeTableInfo.res_icon);
        element_Img.transform.localScale = Vector3.one * 0.8f;

        pre_hp = receive_element.costumeLiveInfo.hp;
        pre_atk = receive_element.costumeLiveInfo.atk;
        pre_accuracy = receive_element.costumeLiveInfo.accuracy;
        pre_chance = receive_element.costumeLiveInfo.chance;

        element_hp.text = ((int)pre_hp).ToString();
        element_atk.text = ((int)pre_atk).ToString();
        element_accuracy.text = ((int)pre_accuracy).ToString();
        element_chance.text = ((int)pre_chance).ToString();

        SettingResources.SettingRewardGrade(receive_element.costumeTableInfo.grade, element_grad_out, element_grad_in);
    }

    /// <summary>
    /// Accessory counterpart of PreRacketSetting; its grade is read from accessary_grade.
    /// </summary>
    void PreAccSetting(Data_Accessary_levelInfo acc_level_data, UIElement receive_element)
    {
        element_name.SetText(receive_element.accTableInfo.accessary_name);

        pre_level = receive_element.accLiveInfo.level;
        element_level.text = "Lv " + receive_element.accLiveInfo.level;

        pre_qty = receive_element.accLiveInfo.qty;
        pre_needqty = acc_level_data.need_qty;
        element_qty.text = acc_level_data.need_qty + " / " + acc_level_data.need_qty;

        element_Img.sprite = ResourceManager.Load<Sprite>(receive_element.accTableInfo.res_icon);
        element_Img.transform.localScale = Vector3.one * 0.8f;

        pre_hp = receive_element.accLiveInfo.hp;
        pre_atk = receive_element.accLiveInfo.atk;
        pre_accuracy = receive_element.accLiveInfo.accuracy;
        pre_chance = receive_element.accLiveInfo.chance;

        element_hp.text = ((int)pre_hp).ToString();
        element_atk.text = ((int)pre_atk).ToString();
        element_accuracy.text = ((int)pre_accuracy).ToString();
        element_chance.text = ((int)pre_chance).ToString();

        SettingResources.SettingRewardGrade(receive_element.accTableInfo.accessary_grade, element_grad_out, element_grad_in);
    }
    #endregion

    #region communicataion
    /// <summary>
    /// Sends the level-up request for the item type and handles the reply in a callback. Each case
    /// first captures the gold and cash display values so the close click can hand them back to
    /// UI_top. On failure it shows a popup and destroys the panel. On success it refreshes the
    /// matching tab, reads the new stats, writes the gain labels and starts the panel's own Sfx,
    /// whose slot "0" Impact drains the gauge and then calls SettingAbillity.
    /// </summary>
    void CommunicationServerData(ITEM_TYPE item_type, LobbyCharacter treatChar, UIElement receive_element)
    {
        switch (item_type)
        {
            case ITEM_TYPE.CHARACTOR:
                // Read before the request goes out; the level row found from it is the one the
                // shortfall popup uses for need_gold.
                after_character_info = GameUtil.SetMyCharacterDetail(treatChar.char_Id);
                Data_Character_levelInfo character_level_data = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level.Equals(after_character_info.level))[0];

                // Balances captured before the request; OnClickEnchanceShowBG passes these to
                // UI_top.SettingMonetary when the panel closes.
                UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                P_LevelUpCharacter.Req characterReq = new P_LevelUpCharacter.Req();
                characterReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                characterReq.char_id = after_character_info.char_id;

                // Everything after the request in this case happens later, inside this reply
                // callback.
                NetInterfaceApi.instance.LevelUpCharacter(characterReq, (characterRes) =>
                {
                    // Any non-OK result ends the show. EC_NEED_UPGRADE asks for an app update,
                    // every other code is presented as a gold shortfall, and in both cases the
                    // panel is destroyed after the popup is pushed.
                    if (characterRes.result != ENET_ERRORCODE.EC_OK)
                    {
                        print("#network# NetInterfaceApi.instance.LevelUpCharacter:" + characterRes.result);
                        if (characterRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton oneBtn = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            // Confirming the popup opens the app's store page.
                            oneBtn.Popup((ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(oneBtn, true);
                        }
                        else
                        {
                            // Shortfall popup built from the level row and the current total. With
                            // need_gold 5000 and totalGold 3200 it shows 1800 missing and a gauge
                            // of 3200 / 5000.
                            Popup.ErrorCode lackBtn = new Popup.ErrorCode
                            {
                                Error_code = characterRes.result,
                                Cur_ui = UiId.UISectionCharacterManagement,
                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (character_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                                S_Second_Param = "gold_name",
                                Gage_MaxValue = character_level_data.need_gold,
                                Gage_Value = UI_top.instance.totalGold,
                                Qty = UI_top.instance.totalGold + " / " + character_level_data.need_gold,
                                Monetary_Sprite = SettingResources.rewardMonetary_gold,
                                MonetaryKind = "gold"
                            };
                            lackBtn.Popup((ok_1) => { });
                            PopupManager.Instance.Push(lackBtn, true);
                        }
                        // Destroys the panel right after pushing the popup, so a failed request
                        // shows no stats and no animation.
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        // charMgr is looked up again if it is still null, because the tab refresh
                        // below calls into it.
                        if (charMgr == null)
                        {
                            charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
                        }
                        charMgr.OnCharTabSelect(true);
                        // Re-reads the character after success. Each gain is after minus pre with
                        // both sides truncated to int, so HP going from 120.7 to 150.2 shows + 30.
                        after_character_info = GameUtil.SetMyCharacterDetail(treatChar.char_Id);
                        // The new level's row is looked up again but is not read later in this
                        // callback.
                        character_level_data = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level.Equals(after_character_info.level))[0];

                        after_level = after_character_info.level;
                        after_hp = after_character_info.hp;
                        after_atk = after_character_info.atk;
                        after_accuracy = after_character_info.accuracy;
                        after_chance = after_character_info.chance;

                        // The gain labels are written here, but SettingAbillity decides whether
                        // each one is visible.
                        element_plus_hp.text = "+ " + ((int)after_hp - (int)pre_hp);
                        element_plus_atk.text = "+ " + ((int)after_atk - (int)pre_atk);
                        element_plus_chance.text = "+ " + ((int)after_chance - (int)pre_chance);
                        element_plus_accuracy.text = "+ " + ((int)after_accuracy - (int)pre_accuracy);

                        // Starts the panel's own effect and then installs its event callback; only
                        // an Impact event on slot "0" does anything.
                        gameObject.GetComponent<Sfx>().StartSfx();
                        gameObject.GetComponent<Sfx>().eventCallback = delegate (Sfx show_sfx, SfxEventType show_eventType, string show_slotName)
                        {
                            if (show_eventType == SfxEventType.Impact)
                            {
                                switch (show_slotName)
                                {
                                    case "0":
                                        // A fresh flag is created on each Impact, so the tween
                                        // below calls SettingAbillity only once even though
                                        // onUpdate keeps firing.
                                        bool double_check = true;
                                        // Without a gauge the stat stages never start, and
                                        // show_check is then set only by a background click.
                                        if (element_gauge != null)
                                        {
                                            // The gauge drains from the required quantity to 0 and
                                            // the text follows it; need_qty 10 goes 10 / 10, 9 /
                                            // 10 and so on down to 0 / 10. With goal_count 0 the
                                            // stats start when the gauge reaches 0; after a skip
                                            // click they start at the first update at or below
                                            // 100.
                                            element_gauge.maxValue = pre_needqty;
                                            EANumberTween gaugeTween = EANumberTween.Start(pre_needqty, 0, speed, speed);
                                            gaugeTween.onUpdate = delegate (EANumberTween.Event e)
                                            {
                                                element_gauge.value = e.number;
                                                element_qty.text = (int)e.number + " / " + pre_needqty;
                                                if (e.number <= goal_count && double_check)
                                                {
                                                    double_check = false;
                                                    SettingAbillity(item_type, receive_element);
                                                }
                                            };
                                        }
                                        break;
                                }
                            }
                        };
                    }
                });
                break;
            // The racket case follows the character flow. The shortfall row is keyed on the
            // element's live level, and the request carries the racket id from the table info.
            case ITEM_TYPE.RACKET:
                Data_Racket_levelInfo racket_level_data = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>(x => x.current_level.Equals(receive_element.racketLiveInfo.level))[0];
                UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                P_LevelUpRacket.Req racketReq = new P_LevelUpRacket.Req();
                racketReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                racketReq.racket_id = receive_element.racketTableInfo.racket_id;

                NetInterfaceApi.instance.LevelUpRacket(racketReq, (racketRes) =>
                {
                    if (racketRes.result != ENET_ERRORCODE.EC_OK)
                    {
                        print("#network# NetInterfaceApi.instance.LevelUpRacket:" + racketRes.result);
                        if (racketRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton oneBtn = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            oneBtn.Popup((ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(oneBtn, true);
                        }
                        else
                        {
                            Popup.ErrorCode lackBtn = new Popup.ErrorCode
                            {
                                Error_code = racketRes.result,
                                Cur_ui = UiId.UISectionCharacterManagement,
                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (racket_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                                S_Second_Param = "gold_name",
                                Gage_MaxValue = racket_level_data.need_gold,
                                Gage_Value = UI_top.instance.totalGold,
                                Qty = UI_top.instance.totalGold + " / " + racket_level_data.need_gold,
                                Monetary_Sprite = SettingResources.rewardMonetary_gold,
                                MonetaryKind = "gold"
                            };
                            lackBtn.Popup((ok_1) => { });
                            PopupManager.Instance.Push(lackBtn, true);
                        }
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        if (charMgr == null)
                        {
                            charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
                        }
                        charMgr.OnRacketTabSelect(true);
                        racket_level_data = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>(x => x.current_level.Equals(receive_element.racketLiveInfo.level))[0];

                        // The after values come from the element's live info as it stands when the
                        // reply arrives, so each gain is that value minus the pre_ snapshot.
                        after_level = receive_element.racketLiveInfo.level;
                        after_hp = receive_element.racketLiveInfo.hp;
                        after_atk = receive_element.racketLiveInfo.atk;
                        after_accuracy = receive_element.racketLiveInfo.accuracy;
                        after_chance = receive_element.racketLiveInfo.chance;

                        element_plus_hp.text = "+ " + ((int)after_hp - (int)pre_hp);
                        element_plus_atk.text = "+ " + ((int)after_atk - (int)pre_atk);
                        element_plus_chance.text = "+ " + ((int)after_chance - (int)pre_chance);
                        element_plus_accuracy.text = "+ " + ((int)after_accuracy - (int)pre_accuracy);

                        gameObject.GetComponent<Sfx>().StartSfx();
                        gameObject.GetComponent<Sfx>().eventCallback = delegate (Sfx show_sfx, SfxEventType show_eventType, string show_slotName)
                        {
                            if (show_eventType == SfxEventType.Impact)
                            {
                                switch (show_slotName)
                                {
                                    case "0":
                                        // Same one-shot gauge hand-over as in the character case.
                                        bool double_check = true;
                                        if (element_gauge != null)
                                        {
                                            element_gauge.maxValue = pre_needqty;
                                            EANumberTween gaugeTween = EANumberTween.Start(pre_needqty, 0, speed, speed);
                                            gaugeTween.onUpdate = delegate (EANumberTween.Event e)
                                            {
                                                element_gauge.value = e.number;
                                                element_qty.text = (int)e.number + " / " + pre_needqty;
                                                if (e.number <= goal_count && double_check)
                                                {
                                                    double_check = false;
                                                    SettingAbillity(item_type, receive_element);
                                                }
                                            };
                                        }
                                        break;
                                }
                            }
                        };
                    }
                });
                break;
            // Costume case; the request sends costume_id from the table info, and the shortfall
            // row is keyed on the costume's live level.
            case ITEM_TYPE.COSTUME:
                Data_Costume_levelInfo costume_level_data = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.current_level.Equals(receive_element.costumeLiveInfo.level))[0];
                UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                P_LevelUpCostume.Req costumeReq = new P_LevelUpCostume.Req();
                costumeReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                costumeReq.costume_id = receive_element.costumeTableInfo.costume_id;

                NetInterfaceApi.instance.LevelUpCostume(costumeReq, (customeRes) =>
                {
                    if (customeRes.result != ENET_ERRORCODE.EC_OK)
                    {
                        print("#network# NetInterfaceApi.instance.LevelUpCostume:" + customeRes.result);
                        if (customeRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton oneBtn = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            oneBtn.Popup((ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(oneBtn, true);
                        }
                        else
                        {
                            Popup.ErrorCode lackBtn = new Popup.ErrorCode
                            {
                                Error_code = customeRes.result,
                                Cur_ui = UiId.UISectionCharacterManagement,
                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (costume_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                                S_Second_Param = "gold_name",
                                Gage_MaxValue = costume_level_data.need_gold,
                                Gage_Value = UI_top.instance.totalGold,
                                Qty = UI_top.instance.totalGold + " / " + costume_level_data.need_gold,
                                Monetary_Sprite = SettingResources.rewardMonetary_gold,
                                MonetaryKind = "gold"
                            };
                            lackBtn.Popup((ok_1) => { });
                            PopupManager.Instance.Push(lackBtn, true);
                        }
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        if (charMgr == null)
                        {
                            charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
                        }
                        // A costume_parts value of exactly "head" refreshes the head tab; any
                        // other value, including null, refreshes the costume tab.
                        if (receive_element.costumeTableInfo.costume_parts == "head")
                        {
                            charMgr.OnHeadTabSelect(true);
                        }
                        else
                        {
                            charMgr.OnCostumeTabSelect(true);
                        }

                        // The costume's level row is looked up again here, but only the live info
                        // feeds the after_ values below.
                        costume_level_data = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.current_level.Equals(receive_element.costumeLiveInfo.level))[0];
                        after_level = receive_element.costumeLiveInfo.level;
                        after_hp = receive_element.costumeLiveInfo.hp;
                        after_atk = receive_element.costumeLiveInfo.atk;
                        after_accuracy = receive_element.costumeLiveInfo.accuracy;
                        after_chance = receive_element.costumeLiveInfo.chance;

                        element_plus_hp.text = "+ " + ((int)after_hp - (int)pre_hp);
                        element_plus_atk.text = "+ " + ((int)after_atk - (int)pre_atk);
                        element_plus_chance.text = "+ " + ((int)after_chance - (int)pre_chance);
                        element_plus_accuracy.text = "+ " + ((int)after_accuracy - (int)pre_accuracy);

                        gameObject.GetComponent<Sfx>().StartSfx();
                        gameObject.GetComponent<Sfx>().eventCallback = delegate (Sfx show_sfx, SfxEventType show_eventType, string show_slotName)
                        {
                            if (show_eventType == SfxEventType.Impact)
                            {
                                switch (show_slotName)
                                {
                                    case "0":
                                        // Same one-shot gauge hand-over as in the character case.
                                        bool double_check = true;
                                        if (element_gauge != null)
                                        {
                                            element_gauge.maxValue = pre_needqty;
                                            EANumberTween gaugeTween = EANumberTween.Start(pre_needqty, 0, speed, speed);
                                            gaugeTween.onUpdate = delegate (EANumberTween.Event e)
                                            {
                                                element_gauge.value = e.number;
                                                element_qty.text = (int)e.number + " / " + pre_needqty;
                                                if (e.number <= goal_count && double_check)
                                                {
                                                    double_check = false;
                                                    SettingAbillity(item_type, receive_element);
                                                }
                                            };
                                        }
                                        break;
                                }
                            }
                        };
                    }
                });
                break;
            // Accessory case; the request's acc_id is filled from the table's accessary_id.
            case ITEM_TYPE.ACCESSARY:
                Data_Accessary_levelInfo acc_level_data = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>(x => x.current_level.Equals(receive_element.accLiveInfo.level))[0];
                UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                UI_top.instance.pre_cash = UI_top.instance.SettingCash();

                P_LevelUpAcc.Req accessaryReq = new P_LevelUpAcc.Req();
                accessaryReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                accessaryReq.acc_id = receive_element.accTableInfo.accessary_id;

                NetInterfaceApi.instance.LevelUpAcc(accessaryReq, (accRes) =>
                {
                    if (accRes.result != ENET_ERRORCODE.EC_OK)
                    {
                        print("#network# NetInterfaceApi.instance.LevelUpAcc:" + accRes.result);
                        if (accRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton oneBtn = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            oneBtn.Popup((ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(oneBtn, true);
                        }
                        else
                        {
                            Popup.ErrorCode lackBtn = new Popup.ErrorCode
                            {
                                Error_code = accRes.result,
                                Cur_ui = UiId.UISectionCharacterManagement,
                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (acc_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                                S_Second_Param = "gold_name",
                                Gage_MaxValue = acc_level_data.need_gold,
                                Gage_Value = UI_top.instance.totalGold,
                                Qty = UI_top.instance.totalGold + " / " + acc_level_data.need_gold,
                                Monetary_Sprite = SettingResources.rewardMonetary_gold,
                                MonetaryKind = "gold"
                            };
                            lackBtn.Popup((ok_1) => { });
                            PopupManager.Instance.Push(lackBtn, true);
                        }
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        if (charMgr == null)
                        {
                            charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
                        }
                        // Refreshes the accessory tab before reading the new values from the live
                        // info.
                        charMgr.OnAccTabSelect(true);

                        acc_level_data = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>(x => x.current_level.Equals(receive_element.accLiveInfo.level))[0];
                        after_level = receive_element.accLiveInfo.level;
                        after_hp = receive_element.accLiveInfo.hp;
                        after_atk = receive_element.accLiveInfo.atk;
                        after_accuracy = receive_element.accLiveInfo.accuracy;
                        after_chance = receive_element.accLiveInfo.chance;

                        element_plus_hp.text = "+ " + ((int)after_hp - (int)pre_hp);
                        element_plus_atk.text = "+ " + ((int)after_atk - (int)pre_atk);
                        element_plus_chance.text = "+ " + ((int)after_chance - (int)pre_chance);
                        element_plus_accuracy.text = "+ " + ((int)after_accuracy - (int)pre_accuracy);

                        gameObject.GetComponent<Sfx>().StartSfx();
                        gameObject.GetComponent<Sfx>().eventCallback = delegate (Sfx show_sfx, SfxEventType show_eventType, string show_slotName)
                        {
                            if (show_eventType == SfxEventType.Impact)
                            {
                                switch (show_slotName)
                                {
                                    case "0":
                                        // Same one-shot gauge hand-over as in the character case.
                                        bool double_check = true;
                                        if (element_gauge != null)
                                        {
                                            element_gauge.maxValue = pre_needqty;
                                            EANumberTween gaugeTween = EANumberTween.Start(pre_needqty, 0, speed, speed);
                                            gaugeTween.onUpdate = delegate (EANumberTween.Event e)
                                            {
                                                element_gauge.value = e.number;
                                                element_qty.text = (int)e.number + " / " + pre_needqty;
                                                if (e.number <= goal_count && double_check)
                                                {
                                                    double_check = false;
                                                    SettingAbillity(item_type, receive_element);
                                                }
                                            };
                                        }
                                        break;
                                }
                            }
                        };
                    }
                });
                break;
        }
    }
    #endregion

    #region setting
    /// <summary>
    /// Starts the stat show after the gauge drains. It shows the new level, switches on all four
    /// stat effects, makes a plus label visible only for a stat whose truncated value changed, then
    /// begins the HP stage. Each stage either animates and hands over near its target or, when its
    /// stat is unchanged, calls the next stage at once, so unchanged stats take no time.
    /// </summary>
    void SettingAbillity(ITEM_TYPE receive_item_type, UIElement receive_element)
    {
        switch (receive_item_type)
        {
            case ITEM_TYPE.CHARACTOR:
                element_level.text = "Lv " + after_character_info.level;
                break;
            case ITEM_TYPE.RACKET:
                element_level.text = "Lv " + receive_element.racketLiveInfo.level;
                break;
            case ITEM_TYPE.COSTUME:
                element_level.text = "Lv " + receive_element.costumeLiveInfo.level;
                break;
            case ITEM_TYPE.ACCESSARY:
                element_level.text = "Lv " + receive_element.accLiveInfo.level;
                break;
        }

        // All four effect objects are switched on even for stats that did not change; only the
        // changed ones are started further down.
        sfx_health.gameObject.SetActive(true);
        sfx_atk.gameObject.SetActive(true);
        sfx_accuracy.gameObject.SetActive(true);
        sfx_chance.gameObject.SetActive(true);

        // A change that disappears under truncation counts as none; 10.2 to 10.8 leaves this label
        // hidden and the HP stage skipped.
        if ((int)after_hp != (int)pre_hp)
        {
            element_plus_hp.gameObject.SetActive(true);
        }
        else
        {
            element_plus_hp.gameObject.SetActive(false);
        }

        if ((int)after_atk != (int)pre_atk)
        {
            element_plus_atk.gameObject.SetActive(true);
        }
        else
        {
            element_plus_atk.gameObject.SetActive(false);
        }

        if ((int)after_accuracy != (int)pre_accuracy)
        {
            element_plus_accuracy.gameObject.SetActive(true);
        }
        else
        {
            element_plus_accuracy.gameObject.SetActive(false);
        }

        if ((int)after_chance != (int)pre_chance)
        {
            element_plus_chance.gameObject.SetActive(true);
        }
        else
        {
            element_plus_chance.gameObject.SetActive(false);
        }

        // HP stage. On the effect's Impact two tweens start: one counts the gain label down and
        // one counts the stat up.
        if (((int)pre_hp) != (int)after_hp)
        {
            sfx_health.StartSfx();
            sfx_health.eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName)
            {
                if (eventType == SfxEventType.Impact)
                {
                    // The label tween runs from gain + 1 down to goal_count and hides the label at
                    // or below it; a gain of 30 starts at + 31 and hides at 0, while after a skip
                    // any gain under 100 hides it on the first update.
                    EANumberTween element_effectTween = EANumberTween.Start(((int)after_hp - (int)pre_hp) + 1, goal_count, speed, speed);
                    element_effectTween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_plus_hp.text = "+ " + (int)e.number;
                        if (e.number <= goal_count)
                        {
                            element_plus_hp.gameObject.SetActive(false);
                        }
                    };

                    bool atk_check = true;
                    // The stat tween runs on the float pre and after values; the text shows each
                    // step truncated.
                    EANumberTween tween = EANumberTween.Start(pre_hp, after_hp, speed, speed);
                    tween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_hp.text = ((int)e.number).ToString();
                        // Once the count is within goal_count of the target, the next stage
                        // starts. AtkSetting is entered only once while this tween continues.
                        if (e.number >= (after_hp - goal_count) && atk_check)
                        {
                            atk_check = false;
                            AtkSetting();
                        }
                    };
                }
            };
        }
        else
        {
            // Unchanged HP goes straight to the attack stage.
            AtkSetting();
        }
    }

    /// <summary>
    /// Attack stage, built like the HP stage: the gain label counts down, the stat counts up, and
    /// AccuracySetting is called once near the target, or immediately when the truncated attack
    /// value did not change.
    /// </summary>
    void AtkSetting()
    {
        if (((int)pre_atk) != (int)after_atk)
        {
            sfx_atk.StartSfx();
            sfx_atk.eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName)
            {
                if (eventType == SfxEventType.Impact)
                {
                    // Same countdown as the HP label; a gain of 5 starts at + 6.
                    EANumberTween element_effectTween = EANumberTween.Start(((int)after_atk - (int)pre_atk) + 1, goal_count, speed, speed);
                    element_effectTween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_plus_atk.text = "+ " + (int)e.number;
                        if (e.number <= goal_count)
                        {
                            element_plus_atk.gameObject.SetActive(false);
                        }
                    };

                    bool accuracy_check = true;
                    EANumberTween tween = EANumberTween.Start(pre_atk, after_atk, speed, speed);
                    tween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_atk.text = ((int)e.number).ToString();
                        // Hands over to the accuracy stage within goal_count of the target, only
                        // once.
                        if (e.number >= (after_atk - goal_count) && accuracy_check)
                        {
                            accuracy_check = false;
                            AccuracySetting();
                        }
                    };
                }
            };
        }
        else
        {
            AccuracySetting();
        }
    }

    /// <summary>
    /// Accuracy stage, built like the attack stage; it hands over to ChanceSetting.
    /// </summary>
    void AccuracySetting()
    {
        if (((int)pre_accuracy) != (int)after_accuracy)
        {
            sfx_accuracy.StartSfx();
            sfx_accuracy.eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName)
            {
                if (eventType == SfxEventType.Impact)
                {
                    EANumberTween element_effectTween = EANumberTween.Start(((int)after_accuracy - (int)pre_accuracy) + 1, goal_count, speed, speed);
                    element_effectTween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_plus_accuracy.text = "+ " + (int)e.number;
                        if (e.number <= goal_count)
                        {
                            element_plus_accuracy.gameObject.SetActive(false);
                        }
                    };

                    bool chance_check = true;
                    EANumberTween tween = EANumberTween.Start(pre_accuracy, after_accuracy, speed, speed);
                    tween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_accuracy.text = ((int)e.number).ToString();
                        // Hands over to the chance stage within goal_count of the target, only
                        // once.
                        if (e.number >= (after_accuracy - goal_count) && chance_check)
                        {
                            chance_check = false;
                            ChanceSetting();
                        }
                    };
                }
            };
        }
        else
        {
            ChanceSetting();
        }
    }

    /// <summary>
    /// Last stage. When the chance counter gets within goal_count of its target, or at once if
    /// chance did not change, it marks the show as finished by setting show_check and
    /// charMgr.doubleCheck, which lets the next background click close the panel.
    /// </summary>
    void ChanceSetting()
    {
        if (((int)pre_chance) != (int)after_chance)
        {
            sfx_chance.StartSfx();
            sfx_chance.eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName)
            {
                if (eventType == SfxEventType.Impact)
                {
                    EANumberTween element_effectTween = EANumberTween.Start(((int)after_chance - (int)pre_chance) + 1, goal_count, speed, speed);
                    element_effectTween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_plus_chance.text = "+ " + (int)e.number;
                        if (e.number <= goal_count)
                        {
                            element_plus_chance.gameObject.SetActive(false);
                        }
                    };

                    EANumberTween tween = EANumberTween.Start(pre_chance, after_chance, speed, speed);
                    tween.onUpdate = delegate (EANumberTween.Event e)
                    {
                        element_chance.text = ((int)e.number).ToString();
                        // There is no one-shot flag here: both flags are set again on every later
                        // update past the threshold, which has no further effect after the first
                        // time.
                        if (e.number >= (after_chance - goal_count))
                        {
                            charMgr.doubleCheck = true;
                            show_check = true;
                        }
                    };
                }
            };
        }
        else
        {
            charMgr.doubleCheck = true;
            show_check = true;
        }
    }

    /// <summary>
    /// Background click. Once show_check is set it closes the panel: it resets equipment on the
    /// management screen, destroys this panel, turns help back on and, if the scroll view is
    /// active, reopens the current element's info, then passes the pre-request balances to UI_top.
    /// Until then, a click only speeds the show up, and because that also sets show_check, a second
    /// click closes the panel even mid-show.
    /// </summary>
    public void OnClickEnchanceShowBG()
    {
        if (show_check == true)
        {
            charMgr.InitionlizationEquipItem();
            charMgr.doubleCheck = true;
            // Unity's Destroy takes effect at the end of the frame, so the rest of this method
            // still runs.
            Destroy(this.gameObject);

            UI_top.instance.SettingHelp(true);
            if (charMgr.scrollView.gameObject.activeInHierarchy)
            {
                charMgr.OnInfoClick(charMgr.currentProductionElement);
                charMgr.DestroyEnchanceShow();
            }
            UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
        }
        else
        {
            show_check = true;
            // Each animation state is looked up by clip name, so each named clip must be present
            // on that object's Animation component.
            GetComponent<Animation>()["Anim_Enhance_01"].speed = 5;
            sfx_health.GetComponent<Animation>()["Anim_Enhance_03"].speed = 5;
            sfx_atk.GetComponent<Animation>()["Anim_Enhance_04"].speed = 5;
            sfx_accuracy.GetComponent<Animation>()["Anim_Enhance_05"].speed = 5;
            sfx_chance.GetComponent<Animation>()["Anim_Enhance_06"].speed = 5;
            // goal_count is read by the running callbacks on every update, so hand-overs already
            // under way also fire earlier; speed only affects tweens started later.
            speed = 0.1f;
            goal_count = 100;
        }
    }
    #endregion
}
