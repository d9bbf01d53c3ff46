/*
 * Drives the mission screen: five category tabs each fill a scroll list of the player's missions,
 * sorted by progress, and show a points bar with milestone reward boxes. Selecting a tab calls one
 * of the OnClick*Mission methods, which filter GameInstance missions by category, sort them with
 * MissionSort, reset the scroll view and then call SettingPTunderGroup to redraw the milestone bar
 * for "daily_pt" or "achieve_pt". Clicking a mission either claims its reward over the network or
 * jumps to another section by its shortcut. Clicking a milestone box claims the points reward. The
 * fields _missionList, _curGetPt and mission_achievement_info hold the state of the tab last
 * drawn, and the claim paths read that state, so a tab must be drawn before its entries or boxes
 * are clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Network.Packet;
using System;
using System.Linq;
using Network;
using Network.Protocols;
using UnityEngine.UI;

/// <summary>
/// Section UI with one tab per mission category; OnUpdate refreshes the daily reset countdown every
/// frame while its label is shown.
/// </summary>
public class UISectionMissionManagement : UISectionBase
{
    #region N_value
    /// <summary>
    /// Background switcher, looked up with FindObjectOfType the first time the section is enabled
    /// and reused after that.
    /// </summary>
    UI_SectionBgChang ui_sectionBgChange;
    int pre_monetary = 0;

    /// <summary>
    /// prevent_Layer below is switched on after a successful mission reward claim and switched off
    /// again in UpdateMissionList.
    /// </summary>
    [Header("Show_info")]
    public GameObject prevent_Layer;


    //Mission
    [Header("Mission")]
    public DynamicScrollView scrollView;
    /// <summary>
    /// Content transform of the scroll view; UpdateMissionList saves its localPosition before the
    /// list is rebuilt and restores it afterwards, so the scroll offset survives the rebuild.
    /// </summary>
    public Transform grid;
    public MultiLanguageLabel curPT_daily;
    public MultiLanguageLabel curPT_main;
    /// <summary>
    /// Monetary entry for the points currency of the visible tab, found by its ctg ("daily_pt" or
    /// "achieve_pt"); Find returns null when the entry is absent, and the next dereference then
    /// throws.
    /// </summary>
    MonetaryBase _curPT;
    /// <summary>
    /// Points of the visible tab as amount plus buy_amount; OnClickPtReward compares a milestone's
    /// cond_count with this value to decide whether the milestone can be claimed.
    /// </summary>
    int _curGetPt;
    public MultiLanguageLabel dailtTime_txt;

    /// <summary>
    /// Missions of the current tab after sorting; OnUpdateMissionListEntry indexes into it by
    /// scroll row, so it must be rebuilt before every scrollView.Init.
    /// </summary>
    List<Mission> _missionList;
    /// <summary>
    /// Unix-style timestamp of the next daily reset, set from GameInstance.tomorrowUTC when the
    /// Daily tab opens and counted down in OnUpdate against the server clock.
    /// </summary>
    public long dailyMissionToDt;
    /// <summary>
    /// Label color of the selected tab; it is set together with the CustomOutline being enabled.
    /// </summary>
    readonly Color _myYellow = new Color(255f / 255, 231f / 255, 69f / 255);
    /// <summary>
    /// Label color of the unselected tabs; every tab gets it in OnInit, and a tab gets it again
    /// when its state leaves Enable.
    /// </summary>
    readonly Color _myWhite = new Color(124f / 255, 194f / 255, 210f / 255);

    //Popup
    [Header("Popup")]

    //MissionReward
    [Header("MissionReward")]

    //On/Off Frame
    [Header("On/Off Frame")]
    public GameObject daily_on;
    /// <summary>
    /// Frame pairs per tab; each tab callback turns on the _on object of its own tab and the _off
    /// objects of the other four, so exactly one _on frame shows.
    /// </summary>
    public GameObject daily_off;
    public GameObject pvp_on;
    public GameObject pvp_off;
    public GameObject game_on;
    public GameObject game_off;
    public GameObject social_on;
    public GameObject social_off;
    public GameObject normal_on;
    public GameObject normal_off;

    //mission_pt_under_group
    [Header("mission_pt_under_group")]
    public List<PT_under_group> pt_reward_group;
    /// <summary>
    /// One arrow per milestone slot, placed along pt_reward_slider by SettingPTunderGroup; it must
    /// have at least as many entries as pt_reward_group, because both lists are indexed together.
    /// </summary>
    public List<RectTransform> pt_reward_arrow;
    public Slider pt_reward_slider;

    /// <summary>
    /// Milestone rows of the category last drawn, sorted ascending by cond_count; OnClickPtReward
    /// indexes it with the clicked slot number, so slot i corresponds to the i-th smallest
    /// threshold.
    /// </summary>
    List<Data_Mission_achievementsInfo> mission_achievement_info = new List<Data_Mission_achievementsInfo>();

    public MultiLanguageLabel reward_big_pt_txt;
    public Image reward_big_pt_icon;
    /// <summary>
    /// Reward slots of the big milestone panel; SettingBigPTReward fills at most the first three
    /// and hides the rest.
    /// </summary>
    public List<rewardElement> reward_element;
    int pre_condCount, after_condCount;

    /// <summary>
    /// One milestone slot under the points bar: its box, icon, threshold text, the cached threshold
    /// in pt, and the check mark shown once the slot's reward has been claimed.
    /// </summary>
    [System.Serializable]
    public class PT_under_group
    {
        public GameObject reward_obj;
        public Image box_icon;
        public Text pt_text;
        public int pt;
        public GameObject get_reward_check;
    }

    /// <summary>
    /// Animation for the menu; OnClickMenuBtn switches it between the two clips in menu_anims, and
    /// OnDisableUI plays clip 1 when clip 0 was the last one set.
    /// </summary>
    public Animation menu_sfx;
    /// <summary>
    /// Exactly two clips are read, index 0 and index 1; the array needs at least two entries.
    /// </summary>
    public AnimationClip[] menu_anims;

    #endregion
    #region Mission
    /// <summary>
    /// Builds the five tabs in button order and then opens the Daily tab; Show(0) at the end
    /// triggers tab 0's Enable callback, which loads the daily missions.
    /// </summary>
    protected override void OnInit()
    {
        //제일 먼저
        base.OnInit();
        // Clears any previous tab setup before the tabs are registered again.
        Clear();

        // Resets every tab label to the unselected look, so only the tab that Show selects is
        // highlighted afterwards.
        ArrayUtil.ForEach(buttons, s =>
        {
            s.button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
            s.button.GetComponentInChildren<CustomOutline>().enabled = false;
        });

        // Incremented once per Setup call, so tab ids 0..4 match the hard-coded buttons[0..4]
        // indices used inside each callback.
        var id = 0;

        // Daily tab: on Enable it highlights itself, runs the out-of-game guide hook for this UI,
        // loads the daily missions and shows the daily frame; on any other state it only reverts
        // to the unselected look.
        Setup(id++, "Daily", State.Enable, state =>
        {
            bool b = (state == State.Enable) ? true : false;
            if (b)
            {
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = true;

                UiCtrl _ui = UIManager.instance.GetUi(UiId.UISectionMissionManagement);

                // Only the Daily tab calls the guide hook, so the guide runs when the section
                // opens on its default tab or when the player returns to Daily.
                OutGameGuideManager.instance.OnGameGuide(_ui, null);

                OnClickDailyMission();
                daily_on.SetActive(true);
                daily_off.SetActive(false);
                pvp_on.SetActive(false);
                pvp_off.SetActive(true);
                game_on.SetActive(false);
                game_off.SetActive(true);
                social_on.SetActive(false);
                social_off.SetActive(true);
                normal_on.SetActive(false);
                normal_off.SetActive(true);
            }
            else
            {
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        }, null);

        // Play tab, listing missions whose mission_ctg is "main_live" and drawing the achieve_pt
        // milestones; the frame shown is the game pair.
        Setup(id++, "Play", State.Enable, state =>
        {
            bool b = (state == State.Enable) ? true : false;
            if (b)
            {
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = true;
                OnClickPlayMission();
                daily_on.SetActive(false);
                daily_off.SetActive(true);
                pvp_on.SetActive(false);
                pvp_off.SetActive(true);
                game_on.SetActive(true);
                game_off.SetActive(false);
                social_on.SetActive(false);
                social_off.SetActive(true);
                normal_on.SetActive(false);
                normal_off.SetActive(true);
            }
            else
            {
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        }, null);

        // Pvp tab, listing "main_league" missions and using the same achieve_pt milestones as the
        // other main tabs.
        Setup(id++, "Pvp", State.Enable, state =>
        {
            bool b = (state == State.Enable) ? true : false;
            if (b)
            {
                buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = true;
                OnClickPvpMission();
                daily_on.SetActive(false);
                daily_off.SetActive(true);
                pvp_on.SetActive(true);
                pvp_off.SetActive(false);
                game_on.SetActive(false);
                game_off.SetActive(true);
                social_on.SetActive(false);
                social_off.SetActive(true);
                normal_on.SetActive(false);
                normal_off.SetActive(true);
            }
            else
            {
                buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
                buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        }, null);

        // Social tab, listing "main_social" missions.
        Setup(id++, "Social", State.Enable, state =>
        {
            bool b = (state == State.Enable) ? true : false;
            if (b)
            {
                buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = true;
                OnClickSocialMission();
                daily_on.SetActive(false);
                daily_off.SetActive(true);
                pvp_on.SetActive(false);
                pvp_off.SetActive(true);
                game_on.SetActive(false);
                game_off.SetActive(true);
                social_on.SetActive(true);
                social_off.SetActive(false);
                normal_on.SetActive(false);
                normal_off.SetActive(true);
            }
            else
            {
                buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
                buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        }, null);

        // Normal tab, listing "main_normal" missions.
        Setup(id++, "Normal", State.Enable, state =>
        {
            bool b = (state == State.Enable) ? true : false;
            if (b)
            {
                buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = true;
                OnClickNormalMission();
                daily_on.SetActive(false);
                daily_off.SetActive(true);
                pvp_on.SetActive(false);
                pvp_off.SetActive(true);
                game_on.SetActive(false);
                game_off.SetActive(true);
                social_on.SetActive(false);
                social_off.SetActive(true);
                normal_on.SetActive(true);
                normal_off.SetActive(false);
            }
            else
            {
                buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
                buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        }, null);
        // Selects tab 0, which runs the Daily callback above and fills the list, the points label
        // and the milestone bar.
        Show(0);
    }

    /// <summary>
    /// Turns post-processing on when the section is shown and adjusts the shared top bar;
    /// PostProcessEffect is turned off again in OnCancelClick.
    /// </summary>
    protected override void OnEnableUI()
    {
        PostProcessEffect.instance.PostProccessControl(true);
        // While the tutorial guide is incomplete, the help and currency buttons in the top bar are
        // hidden; once it is complete, the currency buttons are shown again.
        if (GuideManager.Instance != null)
        {
            if (!GuideManager.Instance.isGuideComplete())
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }

        // The lookup runs only once, and the result is cached; when no UI_SectionBgChang exists in
        // the scene, the next line throws.
        if (ui_sectionBgChange == null)
        {
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
        }
        ui_sectionBgChange.ChangSectionBG(UiId.UISectionMissionManagement);
        UI_top.instance.SettingProfileBtn(false);
        UI_top.instance.SettingTopLine(false);

        // Hides the lobby characters while the mission screen covers the lobby.
        LobbyManager.instance.SetDisActiveCharacters();
    }

    /// <summary>
    /// Resets the selection to the Daily tab, so the section reopens on Daily, and plays the other
    /// menu clip if clip 0 was the last one set.
    /// </summary>
    protected override void OnDisableUI()
    {
        Show(0);
        if (menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    /// <summary>
    /// Runs the base cancel first, then pauses and disables post-processing, undoing OnEnableUI.
    /// </summary>
    public override void OnCancelClick()
    {
        base.OnCancelClick();
        PostProcessEffect.instance.PostProccessPause();
        PostProcessEffect.instance.PostProccessControl(false);
    }

    /// <summary>
    /// Formats the time left until dailyMissionToDt, using only the largest nonzero unit: days
    /// alone, hours with minutes, minutes with seconds, or seconds alone. For example, 1 h 5 min
    /// left gives the hours branch with 1 and 5. When the span is zero or negative, no branch runs
    /// and the label keeps its last text.
    /// </summary>
    protected override void OnUpdate()
    {
        // Both timestamps are converted to local time, so their difference is the remaining span
        // regardless of time zone.
        var tempDateTime = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);
        var dailyMissionDt = TimeUtil.TimestampToLocalDateTime(dailyMissionToDt);
        var timeSpan = dailyMissionDt - tempDateTime;

        if (dailtTime_txt != null && dailtTime_txt.gameObject.activeInHierarchy)
        {
            // TimeSpan.Days counts whole days, so 1 day 3 hours shows only the day count; the
            // hours are not added.
            if (timeSpan.Days > 0)
            {
                // Each SetText call fills the label with one localized string, and the text is
                // read back right away, so the pieces can be joined into one rich-text line with
                // the time values in yellow.
                dailtTime_txt.SetText("UI_DailyMreset");
                string temp1 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_day", timeSpan.Days);
                string temp2 = dailtTime_txt.text;
                dailtTime_txt.text = temp1 + " <color=#FFE745FF>" + temp2 + "</color>";
            }
            else if (timeSpan.Hours > 0)
            {
                dailtTime_txt.SetText("UI_DailyMreset");
                string temp1 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_hour", timeSpan.Hours);
                string temp2 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_min", timeSpan.Minutes);
                string temp3 = dailtTime_txt.text;
                dailtTime_txt.text = temp1 + " <color=#FFE745FF>" + temp2 + "</color> <color=#FFE745FF>" + temp3 + "</color>";
            }
            else if (timeSpan.Minutes > 0)
            {
                dailtTime_txt.SetText("UI_DailyMreset");
                string temp1 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_min", timeSpan.Minutes);
                string temp2 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_sec", timeSpan.Seconds);
                string temp3 = dailtTime_txt.text;
                dailtTime_txt.text = temp1 + " <color=#FFE745FF>" + temp2 + "</color> <color=#FFE745FF>" + temp3 + "</color>";
            }
            else if (timeSpan.Seconds > 0)
            {
                dailtTime_txt.SetText("UI_DailyMreset");
                string temp1 = dailtTime_txt.text;
                dailtTime_txt.SetText("Time_sec", timeSpan.Seconds);
                string temp2 = dailtTime_txt.text;
                dailtTime_txt.text = temp1 + " <color=#FFE745FF>" + temp2 + "</color>";
            }
        }
    }

    /// <summary>
    /// Shows the daily points label and countdown and hides the main points label, then fills the
    /// list with "daily" missions and draws the daily_pt milestones. It needs a "daily_pt" entry in
    /// my_monetarys.
    /// </summary>
    public void OnClickDailyMission()
    {
        curPT_daily.gameObject.SetActive(true);
        dailtTime_txt.gameObject.SetActive(true);
        curPT_main.gameObject.SetActive(false);
        
        // FindAll returns a new list, so sorting it leaves the order of my_missions unchanged.
        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals("daily"));
        MissionSort(_missionList);

        // Init takes the row count and row callbacks; rows are filled lazily through
        // OnUpdateMissionListEntry from _missionList.
        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });

        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("daily_pt"));
        // The displayed points are the earned amount plus buy_amount; this sum is also the
        // threshold value OnClickPtReward checks against.
        _curGetPt = _curPT.amount + _curPT.buy_amount;
        curPT_daily.SetText("UI_daily_PT", _curGetPt);
        // The localized text is split at ':' and the part after the first colon is wrapped in
        // yellow; when the text has no colon, it is left as SetText produced it.
        string[] temp = curPT_daily.text.Split(':');
        if (temp.Length >= 2)
        {
            curPT_daily.text = temp[0] + " :<color=#FFE745FF>" + temp[1] + "</color>";
        }

        // Sets the target of the countdown OnUpdate shows.
        dailyMissionToDt = Singleton<GameInstance>.instance.tomorrowUTC;

        SettingPTunderGroup("daily_pt");
    }

    /// <summary>
    /// Same flow as the daily tab but for "main_live" missions, with the daily label and countdown
    /// hidden and the shared achieve_pt points shown.
    /// </summary>
    public void OnClickPlayMission()
    {
        curPT_daily.gameObject.SetActive(false);
        dailtTime_txt.gameObject.SetActive(false);
        curPT_main.gameObject.SetActive(true);

        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals("main_live"));
        MissionSort(_missionList);

        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });

        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
        _curGetPt = _curPT.amount + _curPT.buy_amount;
        // The value is passed already wrapped in a color tag, and the text after the colon is
        // wrapped again below.
        curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
        string[] temp = curPT_main.text.Split(':');
        if (temp.Length >= 2)
        {
            curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
        }

        SettingPTunderGroup("achieve_pt");
    }

    /// <summary>
    /// Lists "main_league" missions; the points label and the milestone bar are the achieve_pt ones
    /// shared by the four main tabs.
    /// </summary>
    public void OnClickPvpMission()
    {
        curPT_daily.gameObject.SetActive(false);
        dailtTime_txt.gameObject.SetActive(false);
        curPT_main.gameObject.SetActive(true);

        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals("main_league"));
        MissionSort(_missionList);

        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });

        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
        _curGetPt = _curPT.amount + _curPT.buy_amount;
        curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
        string[] temp = curPT_main.text.Split(':');
        if (temp.Length >= 2)
        {
            curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
        }

        SettingPTunderGroup("achieve_pt");
    }

    /// <summary>
    /// Lists "main_social" missions with the shared achieve_pt points and milestones.
    /// </summary>
    public void OnClickSocialMission()
    {
        curPT_daily.gameObject.SetActive(false);
        dailtTime_txt.gameObject.SetActive(false);
        curPT_main.gameObject.SetActive(true);

        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals("main_social"));
        MissionSort(_missionList);

        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });

        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
        _curGetPt = _curPT.amount + _curPT.buy_amount;
        curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
        string[] temp = curPT_main.text.Split(':');
        if (temp.Length >= 2)
        {
            curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
        }

        SettingPTunderGroup("achieve_pt");
    }

    /// <summary>
    /// Lists "main_normal" missions with the shared achieve_pt points and milestones.
    /// </summary>
    public void OnClickNormalMission()
    {
        curPT_daily.gameObject.SetActive(false);
        dailtTime_txt.gameObject.SetActive(false);
        curPT_main.gameObject.SetActive(true);

        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals("main_normal"));
        MissionSort(_missionList);

        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });

        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
        _curGetPt = _curPT.amount + _curPT.buy_amount;
        curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
        string[] temp = curPT_main.text.Split(':');
        if (temp.Length >= 2)
        {
            curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
        }

        SettingPTunderGroup("achieve_pt");
    }

    /// <summary>
    /// Scroll-row click handler; the row index is not used, the mission comes from the row's
    /// UIMissionElement.
    /// </summary>
    public void OnClickMissionListEntry(GameObject go, int index)
    {
        UIMissionElement temp = go.GetComponent<UIMissionElement>();
        OnClickMissionBtn(temp);
    }

    /// <summary>
    /// Binds row index to _missionList[index]; index must be below the count passed to
    /// scrollView.Init.
    /// </summary>
    void OnUpdateMissionListEntry(GameObject target, int index)
    {
        var item = target.GetComponent<UIMissionElement>();
        item.SetMissionElement(_missionList[index]);
        if (item == null)
            return;
    }

    /// <summary>
    /// Sorts in place, with the highest score first. Score = (cur/cond progress fraction, only if
    /// cur_cond_count &gt; 0) + complete count - reward count - third '_' part of mission_id / 100,
    /// times 100. Missions whose reward count has reached max_completeTimes score -10000 and sink
    /// to the end.
    /// </summary>
    public void MissionSort(List<Mission> p_missionList)
    {
        p_missionList.Sort
        (
            (A, B) =>
            {
                Data_MissionInfo a, b;
                // Each comparison looks up both missions' table rows, so every id in the list must
                // exist in the Data_MissionInfo table.
                a = DataManager.Instance.GetData<Data_MissionInfo>(A.mission_id);
                b = DataManager.Instance.GetData<Data_MissionInfo>(B.mission_id);

                float scoreA = 0, scoreB = 0;

                // mission_id must have at least three '_' separated parts, with a numeric third
                // part; otherwise Split or float.Parse throws. For example, a third part of 3
                // gives 0.03, so among otherwise equal missions the lower number sorts first.
                float aID = float.Parse(A.mission_id.Split('_')[2]) / 100;
                float bID = float.Parse(B.mission_id.Split('_')[2]) / 100;

                // Worked case: 5 of 10 conditions, 1 completion, 0 rewards, third part 3 gives
                // (0.5 + 1 - 0 - 0.03) * 100 = 147, above an untouched mission with third part 1
                // at -1.
                if (A.cur_cond_count > 0)
                    scoreA += ((float)A.cur_cond_count / (float)a.cond_count);
                if (B.cur_cond_count > 0)
                    scoreB += ((float)B.cur_cond_count / (float)b.cond_count);

                scoreA += A.cur_complete_count - A.cur_reward_count - aID;
                scoreB += B.cur_complete_count - B.cur_reward_count - bID;

                scoreA *= 100;
                scoreB *= 100;

                // This check runs after scaling, so it overrides any progress; fully rewarded
                // missions tie at -10000 and keep no defined order among themselves.
                if (A.cur_reward_count == a.max_completeTimes)
                    scoreA = -10000;
                if (B.cur_reward_count == b.max_completeTimes)
                    scoreB = -10000;

                if (scoreA > scoreB)
                    return -1;
                else if (scoreA < scoreB)
                    return 1;
                else
                    return 0;
            }
        );
    }

    /// <summary>
    /// Rebuilds the list for the category of the given element, for example after its reward state
    /// changes, while keeping the scroll position and closing the input-blocking layer.
    /// </summary>
    public void UpdateMissionList(UIMissionElement element)
    {
        _missionList = Singleton<GameInstance>.instance.myInfo.my_missions.FindAll(x => x.mission_ctg.Equals(element._missionInfo.mission_ctg));
        MissionSort(_missionList);
        // Saved before Init, because Init resets the content position, and written back right
        // after so the list does not jump.
        Vector3 tempV = grid.localPosition;
        scrollView.Init(_missionList.Count, OnUpdateMissionListEntry, OnClickMissionListEntry, () => { });
        grid.localPosition = tempV;
        prevent_Layer.SetActive(false);
    }

    /// <summary>
    /// Acts on whichever control of the row is active: the reward button sends a claim, and the
    /// shortcut button closes this section and opens the section named by the mission's shortcut.
    /// When neither is active, nothing happens.
    /// </summary>
    public void OnClickMissionBtn(UIMissionElement element)
    {
        if(element.mission_getReward.gameObject.activeInHierarchy)
        {
            // Stores the gold and cash totals before the claim on the top bar, before the request
            // changes them.
            UI_top.instance.pre_gold = UI_top.instance.SettingGold();
            UI_top.instance.pre_cash = UI_top.instance.SettingCash();

            P_MissionReward.Req req = new P_MissionReward.Req();

            req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            req.mission_id = element._missionInfo.mission_id;

            // The server reply arrives in this callback. An upgrade error shows a one-button popup
            // that opens the store page, any other error shows a generic error popup, and success
            // plays the reward and refreshes the points of the mission's category.
            Network.NetInterfaceApi.instance.MissionReward(req, Res =>
            {
                if (Res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                {
                    Debug.Log("#network# NetInterfaceApi.instance.P_MissionReward:" + Res.result);

                    if (Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        var needVersionUp = new Popup.OneButton
                        {
                            Title = "UI_VersionUpdate ",
                            Message = "Sys_popup_versionUpdate",
                            Monetary = null,
                            FirstBtn_Txt = "UI_Confirm",                            
                        };                       

                        needVersionUp.Popup(ok =>
                        {
                            // 스토어 페이지 이동                           
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                        });

                        PopupManager.Instance.Push(needVersionUp);
                    }
                    else
                    {
                        var error = new Popup.ErrorCode
                        {
                            Error_code = Res.result,
                        };

                        error.Popup(ok => { });

                        PopupManager.Instance.Push(error);
                    }
                }
                else
                {
                    // Blocks further input until UpdateMissionList switches the layer off again.
                    prevent_Layer.SetActive(true);

                    RewardProduction reward_product = null;
                    // The reward presentation is created from the clicked element; the object is
                    // not kept after this.
                    reward_product = new RewardProduction(element);

                    // The category prefix before the first '_' picks the points to refresh:
                    // "daily" refreshes daily_pt, and any "main_*" category refreshes achieve_pt.
                    if (element._missionInfo.mission_ctg.Split('_')[0].Equals("daily"))
                    {
                        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("daily_pt"));
                        _curGetPt = _curPT.amount + _curPT.buy_amount;
                        curPT_daily.SetText("UI_daily_PT", _curGetPt);
                        string[] temp = curPT_daily.text.Split(':');
                        if (temp.Length >= 2)
                        {
                            curPT_daily.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
                        }

                        SettingPTunderGroup("daily_pt");
                    }
                    else if (element._missionInfo.mission_ctg.Split('_')[0].Equals("main"))
                    {
                        _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
                        _curGetPt = _curPT.amount + _curPT.buy_amount;
                        curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
                        string[] temp = curPT_main.text.Split(':');
                        if (temp.Length >= 2)
                        {
                            curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
                        }

                        SettingPTunderGroup("achieve_pt");
                    }
                }
            });
        }
        //이동 아이콘을 눌렀을 때
        else if (element.mission_shortcut.gameObject.activeInHierarchy)
        {
            // This section is closed before the target opens, so the shortcut replaces it instead
            // of stacking on top.
            UiCtrl _ouiCtrl = UIManager.instance.GetUi(UiId.UISectionMissionManagement);
            if(_ouiCtrl != null)
            {
                _ouiCtrl.Close(null);
            }
            switch (element._missionInfo.shortcut)
            {
                case "main":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;

                // Opens team management; when it returns a character id, character management
                // opens next for that character.
                case "team":
                    UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true).SetResultCb<UISectionTeamUiResult>(r => 
                    {
                        if (!string.IsNullOrEmpty(r.char_id))
                        {
                            UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement,
                            new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true);
                        }
                    });                   
                    break;

                case "character":
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, null, true);
                    break;

                case "shop":
                    UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true);
                    break;

                case "option":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;

                case "default":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;

                // Fades out over 1 second, then opens matching with a copy of the player's info;
                // when the matching screen reports "matching", its result starts the league game.
                case "league":

                    EffectScreenController.instance.StartFadeOut(1.0f, () => 
                    {
                        CommonPlayerInfo myCommonPlayerInfo = new CommonPlayerInfo();
                        // BaseCopy fills a new CommonPlayerInfo from myInfo, so the matching UI
                        // gets a separate object instead of myInfo itself.
                        myCommonPlayerInfo.BaseCopy(Singleton<GameInstance>.instance.myInfo);

                        UIManager.instance.ActiveUi(UiId.UISectionSMatchingManagement, new UISectioSMatchingUiParam(myCommonPlayerInfo), true).SetResultCb<UiResult>(mr =>
                        {
                            if (mr.btId == "matching")
                            {
                                UISectionSMatchingManagement matchingUI = mr.uiCtrl as UISectionSMatchingManagement;

                                matchingUI.MatchingProcess(leaguePlayerInfo => 
                                {
                                    Singleton<GameManager>.instance.GoLeague(leaguePlayerInfo, false);
                                });
                            }
                        });
                    });                  

                    break;

                case "live":
                    UIManager.instance.ActiveUi(UiId.UISectionLiveManagement, new UISectionLiveUiParam(true), true);
                    break;
                case "timeline":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;
                case "social":
                    UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true);
                    break;
                case "profile":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;
                case "mascot":
                    UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
                    break;
                // "none" and unknown shortcuts open nothing, so the click only closes this
                // section.
                case "none":

                    break;
                default:
                    break;
            }
        }
    }

    #endregion
    #region mission_pt_under_group
    /// <summary>
    /// Redraws the milestone bar for one points category: loads its milestones sorted by threshold,
    /// shows one slot and arrow per milestone, grays claimed slots, sets the slider to the current
    /// points and fills the big panel with the first unclaimed milestone.
    /// </summary>
    private void SettingPTunderGroup(string cond_ctg)
    {
        // The result is stored in the field, so later clicks on a slot in OnClickPtReward refer to
        // this category.
        mission_achievement_info = DataManager.Instance.GetDataTable<Data_Mission_achievementsInfo>(x => x.cond_ctg.Equals(cond_ctg));
        mission_achievement_info.Sort((x, y) => x.cond_count.CompareTo(y.cond_count));

        // Slots beyond the milestone count are hidden, so a category with fewer milestones than
        // slots leaves the trailing slots empty.
        for(int i = 0; i < pt_reward_group.Count; i++)
        {
            if(i >= mission_achievement_info.Count)
            {
                pt_reward_group[i].reward_obj.SetActive(false);
                pt_reward_arrow[i].gameObject.SetActive(false);
            }
            else
            {
                pt_reward_group[i].reward_obj.SetActive(true);
                pt_reward_arrow[i].gameObject.SetActive(true);
            }
        }

        // Indexes pt_reward_group and pt_reward_arrow by milestone, so both lists need at least as
        // many entries as the category has milestones.
        for (int i = 0; i < mission_achievement_info.Count; i++)
        {
            pt_reward_group[i].reward_obj.SetActive(true);

            pt_reward_group[i].box_icon.sprite = Resources.Load<Sprite>(mission_achievement_info[i].res_icon);
            pt_reward_group[i].pt = mission_achievement_info[i].cond_count;
            pt_reward_group[i].pt_text.text = mission_achievement_info[i].cond_count + "PT";

            // Anchors are first centered and the y position zeroed while x is kept, so the anchor
            // change below moves the arrow without leftover offset.
            pt_reward_arrow[i].anchorMin = new Vector2(0.5f, 0.5f);
            pt_reward_arrow[i].anchorMax = new Vector2(0.5f, 0.5f);
            pt_reward_arrow[i].localPosition = Vector2.zero + new Vector2(pt_reward_arrow[i].localPosition.x, 0);
            // Places the arrow at the threshold's fraction of the slider height; for example, a
            // cond_count of 40 with maxValue 100 gives anchor y 0.4. The division is in float
            // because maxValue is a float.
            pt_reward_arrow[i].anchorMin = new Vector2(0.5f, mission_achievement_info[i].cond_count / pt_reward_slider.maxValue);
            pt_reward_arrow[i].anchorMax = new Vector2(0.5f, mission_achievement_info[i].cond_count / pt_reward_slider.maxValue);

            // Claimed milestones are looked up in the claimed-slot set of their category, daily or
            // main; a claimed one gets the grayscale material and a check mark, and an unclaimed
            // one has its material cleared.
            if (cond_ctg == "daily_pt")
            {
                if (Singleton<GameInstance>.instance.myInfo.my_daily_mission_complete_rewards.Contains(mission_achievement_info[i].complete_slot_id))
                {
                    pt_reward_group[i].box_icon.material = UILobby.instance.grayScale;
                    pt_reward_group[i].pt_text.material = UILobby.instance.grayScale;
                    pt_reward_group[i].get_reward_check.SetActive(true);
                }
                else
                {
                    pt_reward_group[i].box_icon.material = null;
                    pt_reward_group[i].pt_text.material = null;
                    pt_reward_group[i].get_reward_check.SetActive(false);
                }
            }
            else if (cond_ctg == "achieve_pt")
            {
                if (Singleton<GameInstance>.instance.myInfo.my_main_mission_complete_rewards.Contains(mission_achievement_info[i].complete_slot_id))
                {
                    pt_reward_group[i].box_icon.material = UILobby.instance.grayScale;
                    pt_reward_group[i].pt_text.material = UILobby.instance.grayScale;
                    pt_reward_group[i].get_reward_check.SetActive(true);
                }
                else
                {
                    pt_reward_group[i].box_icon.material = null;
                    pt_reward_group[i].pt_text.material = null;
                    pt_reward_group[i].get_reward_check.SetActive(false);
                }
            }
        }

        // Reads the category's points as amount plus buy_amount; a category with no matching
        // monetary entry makes Find return null and this throws.
        var _ptMVal = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(cond_ctg));
        int MPTValue = _ptMVal.amount + _ptMVal.buy_amount;
        pt_reward_slider.value = MPTValue;

        // Walks the milestones in ascending order and shows the first unclaimed one in the big
        // panel; when all are claimed, the panel keeps whatever it showed before.
        for (int i = 0; i < pt_reward_group.Count && i < mission_achievement_info.Count; i++)
        {
            if (cond_ctg == "daily_pt")
            {
                if (!Singleton<GameInstance>.instance.myInfo.my_daily_mission_complete_rewards.Contains(mission_achievement_info[i].complete_slot_id))
                {
                    SettingBigPTReward(mission_achievement_info[i]);
                    break;
                }
            }
            else if (cond_ctg == "achieve_pt")
            {
                if (!Singleton<GameInstance>.instance.myInfo.my_main_mission_complete_rewards.Contains(mission_achievement_info[i].complete_slot_id))
                {
                    SettingBigPTReward(mission_achievement_info[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Fills the large reward panel for one milestone. The number of visible reward slots equals
    /// the count of rewards with a quantity, so a reward without an item id still counts, and slot
    /// i is filled from reward_(i+1).
    /// </summary>
    private void SettingBigPTReward(Data_Mission_achievementsInfo cur_achievements_info)
    {
        // The title is the localized milestone title formatted with the threshold.
        reward_big_pt_txt.SetText("UI_DailyMcmplt_title", cur_achievements_info.cond_count);
        reward_big_pt_icon.sprite = Resources.Load<Sprite>(cur_achievements_info.res_icon);

        Reward temp_reward = null;
        int element_num = 0;
        if (cur_achievements_info.reward_1_qty > 0)
        {
            element_num++;
        }
        if (cur_achievements_info.reward_2_qty > 0)
        {
            element_num++;
        }
        if (cur_achievements_info.reward_3_qty > 0)
        {
            element_num++;
        }
        for (int i = 0; i < reward_element.Count; i++)
        {
            if (i < element_num)
            {
                reward_element[i].gameObject.SetActive(true);

                // Slot index maps directly to the reward_1..3 fields, so a second reward with zero
                // quantity would hide slot 1 even when the third has quantity.
                switch (i)
                {
                    case 0:
                        temp_reward = new Reward(cur_achievements_info.reward_1_ctg, cur_achievements_info.reward_1_parts, cur_achievements_info.reward_1_qty,
                            string.Empty);
                        if (!string.IsNullOrEmpty(cur_achievements_info.reward_1_item_id))
                        {
                            temp_reward.itemId = cur_achievements_info.reward_1_item_id;
                        }
                        reward_element[i].Setup(temp_reward);
                        break;
                    case 1:
                        temp_reward = new Reward(cur_achievements_info.reward_2_ctg, cur_achievements_info.reward_2_parts, cur_achievements_info.reward_2_qty,
                            string.Empty);
                        if (!string.IsNullOrEmpty(cur_achievements_info.reward_2_item_id))
                        {
                            temp_reward.itemId = cur_achievements_info.reward_2_item_id;
                        }
                        reward_element[i].Setup(temp_reward);
                        break;
                    case 2:
                        temp_reward = new Reward(cur_achievements_info.reward_3_ctg, cur_achievements_info.reward_3_parts, cur_achievements_info.reward_3_qty,
                            string.Empty);
                        if (!string.IsNullOrEmpty(cur_achievements_info.reward_3_item_id))
                        {
                            temp_reward.itemId = cur_achievements_info.reward_3_item_id;
                        }
                        reward_element[i].Setup(temp_reward);
                        break;
                }
            }
            else
            {
                reward_element[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles a click on milestone slot num: it always shows that milestone in the big panel, and
    /// when the points reach its threshold and it is unclaimed, it sends the claim request for its
    /// category. num must be below the milestone count.
    /// </summary>
    public void OnClickPtReward(int num)
    {
        if (mission_achievement_info == null)
        {
            return;
        }
        
        // Sorting again keeps slot indices aligned with ascending thresholds, the order
        // SettingPTunderGroup drew them in.
        mission_achievement_info.Sort((x, y) => x.cond_count.CompareTo(y.cond_count));
        Data_Mission_achievementsInfo cur_achievements_info = mission_achievement_info[num];

        SettingBigPTReward(cur_achievements_info);

        // _curGetPt holds the points of the last-drawn tab; below the threshold, the click only
        // previews the reward in the big panel.
        if (cur_achievements_info.cond_count > _curGetPt)
        {
        }
        else
        {
            // A milestone counts as claimed when its complete_slot_id is in the claimed set of its
            // category; claimed ones send nothing.
            bool isGetReward = false;
            if (cur_achievements_info.cond_ctg == "daily_pt")
            {
                if (Singleton<GameInstance>.instance.myInfo.my_daily_mission_complete_rewards.Contains(cur_achievements_info.complete_slot_id))
                {
                    isGetReward = true;
                }
                else
                {
                    isGetReward = false;
                }
            }
            else if (cur_achievements_info.cond_ctg == "achieve_pt")
            {
                if (Singleton<GameInstance>.instance.myInfo.my_main_mission_complete_rewards.Contains(cur_achievements_info.complete_slot_id))
                {
                    isGetReward = true;
                }
                else
                {
                    isGetReward = false;
                }
            }

            if (!isGetReward)
            {
                if (cur_achievements_info.cond_ctg == "daily_pt")
                {
                    // Daily points claims use their own request type, keyed by user and milestone
                    // slot id.
                    P_MissionDailyPTReward.Req req = new P_MissionDailyPTReward.Req();

                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.complete_slot_id = cur_achievements_info.complete_slot_id;

                    // An upgrade error opens the store popup, other errors show the error popup,
                    // and success plays the reward, refreshes the daily points label and redraws
                    // the bar, which marks this slot claimed and moves the big panel to the next
                    // unclaimed milestone.
                    Network.NetInterfaceApi.instance.MissionDailyPTReward(req, Res =>
                    {
                        if (Res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                        {
                            Debug.Log("#network# NetInterfaceApi.instance.P_MissionDailyPTReward:" + Res.result);

                            if (Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var needVersionUp = new Popup.OneButton
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };

                                needVersionUp.Popup(ok =>
                                {
                                    // 스토어 페이지 이동                           
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                                });

                                PopupManager.Instance.Push(needVersionUp);
                            }
                            else
                            {
                                var error = new Popup.ErrorCode
                                {
                                    Error_code = Res.result,
                                };

                                error.Popup(ok => { });

                                PopupManager.Instance.Push(error);
                            }
                        }
                        else
                        {
                            //건네주기
                            RewardProduction reward_product = null;
                            reward_product = new RewardProduction(cur_achievements_info);

                            _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("daily_pt"));
                            _curGetPt = _curPT.amount + _curPT.buy_amount;
                            curPT_daily.SetText("UI_daily_PT", _curGetPt);
                            string[] temp = curPT_daily.text.Split(':');
                            if (temp.Length >= 2)
                            {
                                curPT_daily.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
                            }

                            SettingPTunderGroup(cur_achievements_info.cond_ctg);
                        }
                    });
                }
                else if (cur_achievements_info.cond_ctg == "achieve_pt")
                {
                    // Main points claims use a separate request type but the same user and slot id
                    // fields.
                    P_MissionAchievePTReward.Req req = new P_MissionAchievePTReward.Req();

                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.complete_slot_id = cur_achievements_info.complete_slot_id;

                    // Same reply handling as the daily claim, but the achieve_pt label is
                    // refreshed.
                    Network.NetInterfaceApi.instance.MissionAchievePTReward(req, Res =>
                    {
                        if (Res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                        {
                            Debug.Log("#network# NetInterfaceApi.instance.MissionAchievePTReward:" + Res.result);

                            if (Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                var needVersionUp = new Popup.OneButton
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };

                                needVersionUp.Popup(ok =>
                                {
                                    // 스토어 페이지 이동                           
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                                });

                                PopupManager.Instance.Push(needVersionUp);
                            }
                            else
                            {
                                var error = new Popup.ErrorCode
                                {
                                    Error_code = Res.result,
                                };

                                error.Popup(ok => { });

                                PopupManager.Instance.Push(error);
                            }
                        }
                        else
                        {
                            //건네주기
                            RewardProduction reward_product = null;
                            reward_product = new RewardProduction(cur_achievements_info);

                            _curPT = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("achieve_pt"));
                            _curGetPt = _curPT.amount + _curPT.buy_amount;
                            curPT_main.SetText("UI_achieve_PT", "<color=#FFE745FF>" + _curGetPt + "</color>");
                            string[] temp = curPT_main.text.Split(':');
                            if (temp.Length >= 2)
                            {
                                curPT_main.text = temp[0] + " : <color=#FFE745FF>" + temp[1] + "</color>";
                            }

                            SettingPTunderGroup(cur_achievements_info.cond_ctg);
                        }
                    });
                }
            }
        }
    }
    #endregion

    #region BottomButtons
    /// <summary>
    /// Fades out for half a second, closes this section without a result and opens team management;
    /// a returned character id then opens that character's screen.
    /// </summary>
    public void OnClickCharSection()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true).SetResultCb<UISectionTeamUiResult>(r =>
            {
                if (!string.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement,
                    new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true);
                }
            });
        });  
    }

    /// <summary>
    /// Closes this section and opens the shop at once, without the fade used by the character and
    /// lobby buttons.
    /// </summary>
    public void OnClickShopSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true);
    }

    /// <summary>
    /// Closes this section and opens social management at once.
    /// </summary>
    public void OnClickSocialSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true);
    }

    public void OnClickTimelineSection()
    {
    }

    public void OnClickPetSection()
    {
    }

    /// <summary>
    /// Switches the menu animation between its two clips and plays the one just set; while the clip
    /// is neither of them, as before the first click, clip 1 is played.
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
    /// Fades out for half a second, then closes this section without a result and returns to main
    /// management.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true);
        });
    }
    #endregion
}
