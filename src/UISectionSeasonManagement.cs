/*
 * Drives the season ranking screen with a league ranking tab and an overall ranking tab. OnInit
 * registers both tabs and sends a RankingList request for the local user. On success it stores the
 * lists, ranks, season id and season end time in fields, then shows a tab. Each tab handler sets
 * season_type, sorts its list and starts the scroll view, whose row callbacks read whichever list
 * season_type selects. OnUpdate counts down to the season end every frame. A profile click asks
 * the server for that user's profile, stores it on UI_top along with the current tab, and switches
 * to the profile section.
 */
using System;
using System.Collections.Generic;
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

using Network;
using Network.Protocols;

public class UISectionSeasonManagement : UISectionBase
{
    /// <summary>
    /// Chooses which list the scroll view callbacks index into: league_ranking for SEASON_RANK,
    /// total_ranking for TOTAL_RANK.
    /// </summary>
    enum Season_Type {
        SEASON_RANK = 0,
        TOTAL_RANK,
    };
    /// <summary>
    /// Set by SettingSeasonRank or SettingAllRank after their null checks, so it must be right
    /// before season_scroll_view.Init fires the row callbacks.
    /// </summary>
    Season_Type season_type;

    // 배경 화면
    UI_SectionBgChang ui_sectionBgChange;

    /// <summary>
    /// These fields stay null or zero until a RankingList response succeeds, so the tab handlers
    /// stop early when the lists are null.
    /// </summary>
    List<UserRankInfo> league_ranking = null;
    List<UserRankInfo> total_ranking = null;
    /// <summary>
    /// The local user's overall rank from the response; SettingMyInfo uses it to pick a medal icon
    /// or a text form.
    /// </summary>
    long my_tatoal_rank;
    /// <summary>
    /// Total user count from the response; for ranks of 100 or more it divides the user's rank.
    /// </summary>
    long total_user_num;
    /// <summary>
    /// Split on '_' wherever it is used; the second part is the league tier, so the id needs at
    /// least three parts or indexing throws.
    /// </summary>
    string season_id;
    FirstClassInfo first_class_info;

    public GameObject active_group;

    [Header("season_rank")]
    public DynamicScrollView season_scroll_view;
    [Header("Sprite")]
    public Sprite purple_tap_bg;
    public Sprite yellow_tap_bg;
    /// <summary>
    /// Byte channels divided by 255 to fit Unity's 0 to 1 range; the purple tints inactive tab
    /// labels and the yellow below tints the active one.
    /// </summary>
    Color _myPurple = new Color(144f / 255f,92f / 255f,128f / 255f);
    Color _myYellow = new Color(255f / 255f, 231f / 255f, 69f / 255f);

    [Header("my_info")]
    public GameObject my_element;
    /// <summary>
    /// Medal sprites that replace the numeric rank text when the user's overall rank is 1, 2 or 3.
    /// </summary>
    public Sprite season_rank_1;
    public Sprite season_rank_2;
    public Sprite season_rank_3;
    public Image rank_icon;
    public Text rank_txt;
    public Image tier_icon;
    public Image user_profile;
    public Image user_country;
    public Text user_nick;
    public Text user_fan;

    [Header("Cur_League_Info")]
    public GameObject cur_league_Info;
    public Image cur_league_tier;
    public MultiLanguageLabel cur_league_txt;
    public MultiLanguageLabel cur_league_my_rank;
    public Image cur_get_reward;
    public MultiLanguageLabel cur_league_time;

    [Header("First_rank_Info")]
    public GameObject first_rank_info;
    public Text season_first_user_nick;
    public Text season_first_user_performance;
    public Image season_first_user_leader_icon;
    public Image season_first_user_country;
    public Image season_first_profile;
    /// <summary>
    /// Season end timestamp taken from the response's endtime; OnUpdate counts down to it, and it
    /// is 0 until data arrives.
    /// </summary>
    public long SeasonToDt = 0;
    /// <summary>
    /// Seconds spent in the "season check" state, wrapped back to 0 after 4 seconds to loop the dot
    /// animation.
    /// </summary>
    float season_check_time = 0f;

    public Animation menu_sfx;
    /// <summary>
    /// OnClickMenuBtn reads only entries 0 and 1 and toggles between them.
    /// </summary>
    public AnimationClip[] menu_anims;

    public override void OnCancelClick()
    {
        base.OnCancelClick();
    }

    protected override void OnDisableUI()
    {
        // Hiding the content group here keeps it hidden until the next successful ranking response
        // turns it back on.
        active_group.SetActive(false);
    }

    protected override void OnUpdate()
    {
        // Server time and season end are both converted to local time, so ts1 is the time
        // remaining and is negative once the season has ended.
        DateTime time = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);

        DateTime today = TimeUtil.TimestampToLocalDateTime(SeasonToDt);

        TimeSpan ts1 = today - time;
        
        if(cur_league_time != null && cur_league_time.gameObject.activeInHierarchy)
        {
            // Shows the two largest non-zero units. SetText overwrites the label, so each partial
            // text is read back before the next call and the parts are joined. Example: 1 day 5
            // hours 30 minutes shows the day text for 1 followed by the hour text for 5, and
            // minutes are dropped.
            if (ts1.Days > 0)
            {
                cur_league_time.SetText("Time_day", ts1.Days);
                string txt1 = cur_league_time.text;
                cur_league_time.SetText("Time_hour", ts1.Hours);
                string txt2 = cur_league_time.text;
                cur_league_time.text = txt1 + txt2;
            }
            else if (ts1.Hours > 0)
            {
                cur_league_time.SetText("Time_hour", ts1.Hours);
                string txt1 = cur_league_time.text;
                cur_league_time.SetText("Time_min", ts1.Minutes);
                string txt2 = cur_league_time.text;
                cur_league_time.text = txt1 + txt2;
            }
            else if (ts1.Minutes > 0)
            {
                cur_league_time.SetText("Time_min", ts1.Minutes);
                string txt1 = cur_league_time.text;
                cur_league_time.SetText("Time_sec", ts1.Seconds);
                string txt2 = cur_league_time.text;
                cur_league_time.text = txt1 + txt2;
            }
            else if (ts1.Seconds >= 0)
            {
                cur_league_time.SetText("Time_sec", ts1.Seconds);
                string txt1 = cur_league_time.text;
                cur_league_time.text = txt1;
            }
            else
            {
                // Reached only when the Seconds component is negative. The label cycles through no
                // dots (under 1s), one, two and three dots, each for a second. The 4s reset is
                // checked before the 3s case so the cycle restarts, and the frame that resets
                // keeps its earlier text.
                season_check_time += Time.deltaTime;
                if (season_check_time < 1f)
                {
                    cur_league_time.SetText("UI_Seasoncheck");
                }
                else if (season_check_time >= 4f)
                {
                    season_check_time = 0;
                }
                else if (season_check_time >= 3f)
                {
                    cur_league_time.SetText("UI_Seasoncheck");
                    cur_league_time.text = cur_league_time.text + "...";
                }
                else if (season_check_time >= 2f)
                {
                    cur_league_time.SetText("UI_Seasoncheck");
                    cur_league_time.text = cur_league_time.text + "..";
                }
                else if (season_check_time >= 1f)
                {
                    cur_league_time.SetText("UI_Seasoncheck");
                    cur_league_time.text = cur_league_time.text + ".";
                }
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        Clear();

        // 버튼
        ArrayUtil.ForEach(buttons, s =>
        {
            s.button.GetComponent<Image>().sprite = purple_tap_bg;
            s.button.GetComponentInChildren<MultiLanguageLabel>().color = _myPurple;
            s.button.GetComponentInChildren<CustomOutline>().enabled = false;
        });

        var pos = 0;

        // pos++ gives this tab index 0 and the next tab index 1, matching the buttons[0] and
        // buttons[1] the callbacks restyle. Enabling the tab builds its list.
        Setup(pos++, "LeagueRank", State.Enable, state =>
        {
            var enable = state == State.Enable;

            if (enable)
            {
                buttons[0].button.GetComponent<Image>().sprite = yellow_tap_bg;
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = true;
                SettingSeasonRank();
            } else
            {
                buttons[0].button.GetComponent<Image>().sprite = purple_tap_bg;
                buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myPurple;
                buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        });

        Setup(pos++, "AllRank", State.Enable, state =>
        {
            var enable = state == State.Enable;

            if (enable)
            {
                buttons[1].button.GetComponent<Image>().sprite = yellow_tap_bg;
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = true;
                SettingAllRank();
            }
            else
            {
                buttons[1].button.GetComponent<Image>().sprite = purple_tap_bg;
                buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myPurple;
                buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = false;
            }
        });

        // 서버에게 보낼 내용
        var req = new P_RankingList.Req();
        // The request carries only the local user's sequence number; the response returns both
        // rankings for that user.
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

        // 네트워크에 전송
        NetInterfaceApi.instance.RankingList(req, Res =>
        {
            if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
            {
                Debug.Log("#network# NetInterfaceApi.instance.RankingList:" + Res.result);
                if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var param = new Popup.OneButton
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    
                    param.Popup((result) =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                    });
                    
                    PopupManager.Instance.Push(param);                    
                }
                else
                {
                    var param = new Popup.ErrorCode { Error_code = Res.result };
                    param.Popup(ok =>
                    {
                        if (ok == false) return;
                    });
                    
                    PopupManager.Instance.Push(param);
                }
            }
            else
            {
                // 데이터
                league_ranking = Res.league_ranking;
                total_ranking = Res.total_ranking;
                my_tatoal_rank = Res.my_total_rank;
                total_user_num = Res.total_user;
                first_class_info = Res.first_class_info;
                season_id = Res.season_id;
                SeasonToDt = Res.endtime;

                // Reopens the tab saved in UI_top.season_tab when returning from a profile view;
                // with no UI_top the league tab is shown.
                if(UI_top.instance != null)
                {
                    Show(UI_top.instance.season_tab);
                }
                else
                {
                    Show(0);
                }

                // The content is revealed only after the data is in place, so empty panels never
                // show.
                active_group.SetActive(true);
            }
        });
    }

    protected override void OnEnableUI()
    {
        // During an unfinished guide the help and currency buttons are hidden; after it, the
        // currency button is shown again.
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

        // Hidden until OnInit's ranking response succeeds.
        active_group.SetActive(false);

        // 배경 화면
        if (ui_sectionBgChange == null)
        {
            // The scene search runs only once; later enables reuse the cached reference.
            ui_sectionBgChange = UnityEngine.Object.FindObjectOfType<UI_SectionBgChang>();
        }
        ui_sectionBgChange.ChangSectionBG(UiId.UISectionSeasonManagement);
        UI_top.instance.SettingProfileBtn(false);

        UI_top.instance.SettingTopLine(false);

        LobbyManager.instance.SetDisActiveCharacters();
    }

    void SettingSeasonRank()
    {
        // The panels switch before the null check, so the league layout appears even when no data
        // has arrived.
        my_element.SetActive(false);
        first_rank_info.SetActive(false);
        cur_league_Info.SetActive(true);
        if (league_ranking == null)
        {
            return;
        }
        season_type = Season_Type.SEASON_RANK;

        SettingLeftSeasonInfo();

        // Non-zero ranks sort ascending and rank 0 goes last. Equal non-zero ranks put the most
        // recent last_play_time first. Example: ranks 0, 3 (t=10), 1, 3 (t=20) become 1, 3 (t=20),
        // 3 (t=10), 0. Rank 0 entries compare equal, so their order among themselves is not fixed.
        league_ranking.Sort(
            delegate(Network.Packet.UserRankInfo x, Network.Packet.UserRankInfo y)
            {
                if(x.rank == y.rank && x.rank != 0)
                {
                    return y.last_play_time.CompareTo(x.last_play_time);
                }
                else if (x.rank == y.rank)
                {
                    return 0;
                }
                else if (x.rank == 0 || y.rank == 0)
                {
                    return x.rank == 0 ? 1 : -1;
                }
                return x.rank.CompareTo(y.rank);
            }
        );

        // Position of the local user in the sorted list, or -1 if absent; Init gets it as the
        // index to scroll to.
        var scrollIndex = league_ranking.FindIndex(x => x.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq));

        // 1. 리스트 개수 설정
        season_scroll_view.Init(league_ranking.Count, OnUpdateSeasonRankListEntry, OnClickSeasonRankListEntry, () =>
        {
        }, scrollIndex);
    }

    void SettingAllRank()
    {
        // The user's own panel is filled before the null check, from the stored rank fields.
        SettingMyInfo();
        my_element.SetActive(true);
        first_rank_info.SetActive(true);
        cur_league_Info.SetActive(false);
        if (total_ranking == null)
        {
            return;
        }
        season_type = Season_Type.TOTAL_RANK;

        SettingLeftSeasonInfo();

        // Sorts by rank ascending. Ties at rank 1 go by higher stat first, then by most recent
        // play. Other ties go by most recent play only. Rank 0 gets no special case here, so such
        // rows would come before rank 1.
        total_ranking.Sort(
            delegate(Network.Packet.UserRankInfo x, Network.Packet.UserRankInfo y)
            {
                if(x.rank == y.rank)
                {
                    if(x.rank == 1)
                    {
                        if (x.stat == y.stat)
                        {
                            return y.last_play_time.CompareTo(x.last_play_time);
                        }
                        return y.stat.CompareTo(x.stat);
                    }
                    return y.last_play_time.CompareTo(x.last_play_time);
                }
                return x.rank.CompareTo(y.rank);
            }
        );

        // 1. 리스트 개수 설정
        season_scroll_view.Init(total_ranking.Count, OnUpdateSeasonRankListEntry, OnClickSeasonRankListEntry, () =>
        {
        });
    }

    /// <summary>
    /// Called by the scroll view for each row it shows; index is the row's position in the sorted
    /// list chosen by season_type.
    /// </summary>
    void OnUpdateSeasonRankListEntry(GameObject target, int index)
    {
        UISeasonRankElement item = target.GetComponent<UISeasonRankElement>();
        if(season_type == Season_Type.SEASON_RANK)
            item.SettingSeasonRank(league_ranking[index]);
        else if (season_type == Season_Type.TOTAL_RANK)
            item.SettingSeasonRank(total_ranking[index]);
    }

    void OnClickSeasonRankListEntry(GameObject target, int index)
    {
        UISeasonRankElement item = target.GetComponent<UISeasonRankElement>();
        // Only a press on the row's control named "user_profile_btn" does anything; other buttons
        // in the row are ignored.
        if(UICustomButton.current.name == "user_profile_btn")
        {
            var req = new P_UserProfile.Req();
            
            if(season_type == Season_Type.SEASON_RANK)
            {
                // Rows with user_seq 0 have no user to look up, so the click is dropped.
                if (league_ranking[index].user_seq == 0)
                {
                    return;
                }
                req.profile_user_seq = league_ranking[index].user_seq;
            } else if(season_type == Season_Type.TOTAL_RANK)
            {
                if (total_ranking[index].user_seq == 0)
                {
                    return;
                }
                req.profile_user_seq = total_ranking[index].user_seq;
            }
                

            req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetInterfaceApi.instance.UserProfile(req, Res =>
            {
                if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
                {
                    Debug.Log("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);
                    if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        var param = new Popup.OneButton
                        {
                            Title = "UI_VersionUpdate ",
                            Message = "Sys_popup_versionUpdate",
                            FirstBtn_Txt = "UI_Confirm"
                        };
                        
                        param.Popup((result) =>
                        {
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                        });
                        
                        PopupManager.Instance.Push(param);
                    }
                    else
                    {
                        var param = new Popup.ErrorCode { Error_code = Res.result };
                        param.Popup(ok =>
                        {
                            if (ok == false) return;
                        });
                        
                        PopupManager.Instance.Push(param);
                    }
                }
                else
                {
                    // 데이터
                    UI_top.instance.user_profile_info = Res.profile;
                    UI_top.instance.friendReq = Res.friendReq;

                    if(season_type == Season_Type.SEASON_RANK)
                    {
                        if(UI_top.instance != null)
                        {
                            UI_top.instance.season_tab = 0;
                        }
                    } else if(season_type == Season_Type.TOTAL_RANK)
                    {
                        if(UI_top.instance != null)
                        {
                            UI_top.instance.season_tab = 1;
                        }
                    }

                    // Closes this section before opening the profile section.
                    Close();
                    UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement);
                }
            });
        }
    }

    void SettingMyInfo()
    {
        // Looks up the level table row for the user's current level; its icon becomes the tier
        // sprite.
        Data_Player_LevelInfo lv
            = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(Singleton<GameInstance>.instance.myInfo.level));
        if(my_tatoal_rank == 1)
        {
            rank_icon.gameObject.SetActive(true);
            rank_icon.sprite = season_rank_1;
            rank_txt.gameObject.SetActive(false);
        }
        else if (my_tatoal_rank == 2)
        {
            rank_icon.gameObject.SetActive(true);
            rank_icon.sprite = season_rank_2;
            rank_txt.gameObject.SetActive(false);
        }
        else if (my_tatoal_rank == 3)
        {
            rank_icon.gameObject.SetActive(true);
            rank_icon.sprite = season_rank_3;
            rank_txt.gameObject.SetActive(false);
        }
        else if(my_tatoal_rank >= 100)
        {
            rank_icon.gameObject.SetActive(false);
            rank_txt.gameObject.SetActive(true);
            rank_txt.text = ((float)my_tatoal_rank / (float)total_user_num).ToString("N2");
        } else
        {
            // Ranks 4 to 99, and 0, are shown as the plain number.
            rank_icon.gameObject.SetActive(false);
            rank_txt.gameObject.SetActive(true);
            rank_txt.text = my_tatoal_rank.ToString();
        }

        tier_icon.sprite = Resources.Load<Sprite>(lv.icon_res);
        user_nick.text = Singleton<GameInstance>.instance.myInfo.nick;
        user_fan.text = Singleton<GameInstance>.instance.myInfo.exp.ToString();
        // Finds the country table row matching the user's country code for the flag sprite.
        Data_CountryInfo ctmp
            = DataManager.Instance.GetDataTableOnce<Data_CountryInfo>(x => x.counry_code.Equals(Singleton<GameInstance>.instance.myInfo.country));
        user_country.sprite = Resources.Load<Sprite>(ctmp.icon_res);
    }

    /// <summary>
    /// Fills the side panel for the current tab. The league branch shows the user's league rank,
    /// reward and tier. The overall branch shows the first-place user's name and stat.
    /// </summary>
    void SettingLeftSeasonInfo()
    {
        if(season_type == Season_Type.SEASON_RANK)
        {
            if (league_ranking == null)
                return;

            var UserRankInfo = league_ranking.Find(x => x.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq));
            // If the local user is not in the league list, the panel keeps whatever it showed
            // before.
            if (UserRankInfo == null)
                return;
            if(UserRankInfo.rank == 0)
            {
                // Rank 0 is shown with "-" in place of a number.
                cur_league_my_rank.SetText("UI_4BelowTH_Ranking", "-");
            }
            else if (UserRankInfo.rank == 1)
            {
                cur_league_my_rank.SetText("UI_1ST_Ranking");
            }
            else if (UserRankInfo.rank == 2)
            {
                cur_league_my_rank.SetText("UI_2ND_Ranking");
            }
            else if (UserRankInfo.rank == 3)
            {
                cur_league_my_rank.SetText("UI_3RD_Ranking");
            }
            else
            {
                cur_league_my_rank.SetText("UI_4BelowTH_Ranking", UserRankInfo.rank);
            }
            

            // The second '_' part of the season id is parsed as the league tier; a non-numeric
            // part makes Int32.Parse throw.
            string[] season_split = season_id.Split('_');

            string version = season_split[0];
            string season_tier = season_split[1];
            string season_num = season_split[2];

            List<Data_Season_rewardInfo> cur_season
                = DataManager.Instance.GetDataTable<Data_Season_rewardInfo>(x => x.league_tier.Equals(Int32.Parse(season_tier)));

            // The fallback if no reward band matches; its fields are then unset.
            Data_Season_rewardInfo cur = new Data_Season_rewardInfo();

            // A ranked user takes the first row whose min_rank to max_rank band holds the rank.
            // Example: rank 12 with bands 1-10 and 11-20 picks the second row. An unranked user
            // (rank 0) takes the row whose max_rank is 30, and the loop does not stop, so the last
            // such row wins.
            for (var i = 0; i < cur_season.Count; i++)
            {
                if (UserRankInfo.rank == 0)
                {
                    if (cur_season[i].max_rank == 30)
                    {
                        cur = cur_season[i];
                    }
                }
                else if (UserRankInfo.rank >= cur_season[i].min_rank && UserRankInfo.rank <= cur_season[i].max_rank)
                {
                    cur = cur_season[i];
                    break;
                }
            }

            // Without the reward image the method returns before the league name and tier icon are
            // set.
            if(cur_get_reward == null)
                return;

            cur_get_reward.sprite = Resources.Load<Sprite>(cur.res_icon);
            cur_league_txt.SetText(cur.tier_name);
            // The tier icon comes from the level table row whose name_code equals the reward row's
            // tier_name.
            Data_Player_LevelInfo ctmp
            = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.name_code.Equals(cur.tier_name));
            cur_league_tier.sprite = Resources.Load<Sprite>(ctmp.icon_res);
        }
        else if(season_type == Season_Type.TOTAL_RANK)
        {   
            if (first_class_info == null)
                return;
            season_first_user_nick.text = first_class_info.nick;
            // The stat is cast to int, so any fraction is dropped before display.
            season_first_user_performance.text = ((int)first_class_info.stat).ToString();
        }
    }

    /// <summary>
    /// Opens the local user's own profile; it uses the same request and error handling as a row
    /// click, but does not save season_tab.
    /// </summary>
    public void OnClickMyProfile()
    {
        var req = new P_UserProfile.Req();
        req.profile_user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

        NetInterfaceApi.instance.UserProfile(req, Res =>
        {
            if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
            {
                Debug.Log("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);
                if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var param = new Popup.OneButton
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    
                    param.Popup((result) =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                    });

                    PopupManager.Instance.Push(param);
                }
                else
                {
                    var param = new Popup.ErrorCode { Error_code = Res.result };
                    param.Popup(ok =>
                    {
                        if (ok == false) return;
                    });
                    
                    PopupManager.Instance.Push(param);
                }
            }
            else
            {
                // 데이터
                UI_top.instance.user_profile_info = Res.profile;
                UI_top.instance.friendReq = Res.friendReq;

                Close();
                UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement);
            }
        });
    }

    public void OnClickRewardBox()
    {
        // Loads and instantiates the reward prefab, then passes the league tier, which is the
        // second part of the season id, as a string.
        var season_reward = Instantiate(Resources.Load<GameObject>("Season/SeasonReward"));
        string[] season_split = season_id.Split('_');

        string version = season_split[0];
        string season_tier = season_split[1];
        string season_num = season_split[2];

        season_reward.GetComponent<UISeasonReward>().SettingReward(season_tier);
    }


    //========================================= 헤더, 리스트 간 이용
    public void OnClickCharSection()
    {
        // After a half-second fade this section closes and the team section opens. If that
        // section's result has a non-empty char_id, the character section opens for it.
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement).SetResultCb<UISectionTeamUiResult>(r =>
            {
                if (!string.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info));
                }
            });
        });
    }

    public void OnClickShopSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
    }

    public void OnClickSocialSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
    }

    public void OnClickTimelineSection()
    {
    }

    public void OnClickPetSection()
    {
    }

    // 설정 창 열기
    public void OnClickMenuBtn()
    {
        // Toggles the menu animation: if clip 1 is loaded, clip 0 plays; otherwise, including the
        // first press, clip 1 plays.
        if(menu_sfx.clip == menu_anims[1])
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

    public void OnClickLobbyBtn()
    {
        // Returns to the main lobby section after a half-second fade.
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
        });
    }
}
