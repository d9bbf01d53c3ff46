/*
 * Fills one row of a club member list whose layout depends on the viewer's grade. For a master or
 * submaster viewer, rows below receive_member_count are pending join requests and rows after it
 * are members; for a normal viewer every filled row is a member. SetClubMemberElement skips the
 * header indices and calls one of three SettingWhen methods to fill the name, fan value and tier
 * icon. ClubEditGrade then decides which promote, demote and kick controls the viewer may see.
 * Rows at or past receive_member_count also store the user in cur_club_user, which Update reads
 * each frame to show online status or time since last seen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Network.Packet;

public class UIClubMemberElement : DynamicScrollViewItem
{
    public GameObject line_group;
    public MultiLanguageLabel line_text;

    public GameObject club_member_info_group;

    [Header("active_group")]
    public GameObject when_club_member;
    public GameObject when_apply_member;

    [Header("club_user_info")]
    public Image club_user_bg;
    public Image club_tier_icon;
    public Text club_user_level;
    public Text club_user_nick;
    public GameObject club_master_obj;
    public GameObject club_submaster_obj;
    public GameObject club_normal_obj;
    public MultiLanguageLabel live_txt;
    public GameObject upgrade_user_edit;
    public GameObject downgrade_user_edit;
    public GameObject kick_user_edit;
    public UICustomButton apply_user_add_btn;

    [Header("Sprite")]
    public Sprite my_list_bg;
    public Sprite other_list_bg;

    /// <summary>
    /// User whose status Update shows. It is set only for indices at or past receive_member_count,
    /// and Update does nothing while it is null.
    /// </summary>
    private ClubUserInfo cur_club_user = null;
    private ClubUserInfo club_user_IsMe = null;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Every frame, the local player's own row shows the connected label, and so does another
    /// member whose live flag is true. Otherwise the row shows the largest nonzero elapsed unit
    /// since alive_dt. Unlike the chat row, under a minute shows 1 minute instead of a blank.
    /// </summary>
    private void Update()
    {
        if (cur_club_user == null)
        {
            return;
        }

        DateTime server_time = ClockManager.instance.serverTimeAsLocalDateTime;
        DateTime cur_dt = TimeUtil.TimestampToLocalDateTime(cur_club_user.alive_dt);
        TimeSpan d_time = server_time - cur_dt;

        if (cur_club_user.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq))
        {
            live_txt.SetText("UI_Social_IsConnect");
            live_txt.text = ("<color=#ffe745>" + live_txt.text + "</color>");
        }
        else
        {
            if (cur_club_user.live)
            {
                live_txt.SetText("UI_Social_IsConnect");
                live_txt.text = ("<color=#ffe745>" + live_txt.text + "</color>");
            }
            else
            {
                // Days, Hours and Minutes are TimeSpan components. For example, 26 hours since
                // alive_dt shows 1 day, and 3 hours 20 minutes shows 3 hours.
                if (d_time.Days > 0)
                {
                    live_txt.SetText("UI_RemainTime_Day", d_time.Days);
                    string text = live_txt.text;
                    live_txt.text = ("<color=#b5baff>" + text + "</color>");
                }
                else
                {
                    if (d_time.Hours > 0)
                    {
                        live_txt.gameObject.SetActive(true);
                        live_txt.SetText("UI_RemainTime_Hour", d_time.Hours);
                        string text = live_txt.text;
                        live_txt.text = ("<color=#b5baff>" + text + "</color>");
                    }
                    else
                    {
                        if (d_time.Minutes > 0)
                        {
                            live_txt.gameObject.SetActive(true);
                            live_txt.SetText("UI_RemainTime_Min", d_time.Minutes);

                            string text = live_txt.text;
                            if (d_time.Minutes < 1)
                            {
                                live_txt.SetText("UI_RemainTime_Min", 1);
                                text = live_txt.text;
                            }
                            live_txt.text = ("<color=#b5baff>" + text + "</color>");
                        }
                        else
                        {
                            // Under one minute, zero elapsed time, or an alive_dt ahead of the
                            // server clock all fall through to here and show as 1 minute.
                            live_txt.gameObject.SetActive(true);
                            live_txt.SetText("UI_RemainTime_Min", 1);
                            string text = live_txt.text;
                            live_txt.text = ("<color=#b5baff>" + text + "</color>");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// index is the row's position in the combined list, and receive_member_count is the number of
    /// join requests placed in front of the members. me is the viewing player's own entry, and its
    /// club_grade selects the layout.
    /// </summary>
    public void SetClubMemberElement(ClubUserBase club_user_info, int receive_member_count, int index, ClubUserInfo me)
    {
        // This runs before the grade checks, so the status timer is armed even for an index that
        // is skipped below.
        if (index >= receive_member_count)
        {
            cur_club_user = (ClubUserInfo)club_user_info;
        }

        //내가 클럽장 일 때
        if (me.club_grade == "master")
        {
            // For master and submaster viewers, index 0 and index receive_member_count are left
            // unfilled, and returning also skips the background sprite. With 3 requests, indices 0
            // and 3 are skipped, 1 and 2 are requests, and 4 onward are members. With no requests,
            // only index 0 is skipped.
            if (receive_member_count > 0)
            {
                if (index == 0 || index == receive_member_count)
                {
                    return;
                }
            }
            else
            {
                if (index == 0)
                {
                    return;
                }
            }

            SettingWhenMaster(club_user_info, receive_member_count, index, me);
        }
        //내가 부클럽장일 때
        else if (me.club_grade == "submaster")
        {
            if (receive_member_count > 0)
            {
                if (index == 0 || index == receive_member_count)
                {
                    return;
                }
            }
            else
            {
                if (index == 0)
                {
                    return;
                }
            }

            SettingWhenSubMaster(club_user_info, receive_member_count, index, me);

        }
        //내가 일반클럽원일 때
        else if (me.club_grade == "normal")
        {
            // A normal viewer sees no requests, so only index 0 is skipped and every other index
            // is filled as a member.
            if (index == 0)
            {
                return;
            }
            SettingWhenNormal(club_user_info, receive_member_count, index, me);
        }

        // Marks the local player's own row. This is reached whenever no early return fired,
        // including when me.club_grade matches none of the three grades.
        if (club_user_info.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq))
        {
            club_user_bg.sprite = my_list_bg;
        }
        else
        {
            club_user_bg.sprite = other_list_bg;
        }
    }

    /// <summary>
    /// Request rows are cast to ClubJoinReqInfo and member rows to ClubUserInfo, so club_user_info
    /// must be of the type its index implies. The index receive_member_count itself matches neither
    /// branch.
    /// </summary>
    private void SettingWhenMaster(ClubUserBase club_user_info, int receive_member_count, int index, ClubUserInfo me)
    {
        if (index < receive_member_count)
        {
            when_apply_member.SetActive(true);
            when_club_member.SetActive(false);

            ClubJoinReqInfo join_user = (ClubJoinReqInfo)club_user_info;
            club_user_nick.text = join_user.nickname;
            club_user_level.text = "" + join_user.fan;

            // The tier icon comes from the player level table row whose current_level equals the
            // user's tier; the level text shows the fan value.
            Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(join_user.tier));
            club_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);

            // Join requests have no grade here, so all edit controls are hidden.
            upgrade_user_edit.SetActive(false);
            downgrade_user_edit.SetActive(false);
            kick_user_edit.SetActive(false);

            // The accept button is grayed out and disabled once the club is full. For example, 30
            // current users against a max_member of 30 disables it, while 29 enables it and clears
            // the material.
            if (Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Count >= Singleton<GameInstance>.instance.mySocialInfo.my_club.max_member)
            {
                apply_user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                apply_user_add_btn.enabled = false;
            }
            else
            {
                apply_user_add_btn.GetComponent<Image>().material = null;
                apply_user_add_btn.enabled = true;
            }

        }
        else if (index >= receive_member_count + 1)
        {
            when_apply_member.SetActive(false);
            when_club_member.SetActive(true);

            ClubUserInfo club_user = (ClubUserInfo)club_user_info;

            Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(club_user.tier));
            club_user_nick.text = club_user.nickname;
            club_user_level.text = "" + club_user.fan;
            club_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);

            // Exactly one grade badge is shown. A grade other than the three leaves the badges as
            // they were.
            if (club_user.club_grade == "master")
            {
                club_master_obj.SetActive(true);
                club_submaster_obj.SetActive(false);
                club_normal_obj.SetActive(false);
            }
            else if (club_user.club_grade == "submaster")
            {
                club_master_obj.SetActive(false);
                club_submaster_obj.SetActive(true);
                club_normal_obj.SetActive(false);
            }
            else if (club_user.club_grade == "normal")
            {
                club_master_obj.SetActive(false);
                club_submaster_obj.SetActive(false);
                club_normal_obj.SetActive(true);
            }

            ClubEditGrade(me, club_user);
        }
    }

    /// <summary>
    /// Same layout as SettingWhenMaster, except that request rows do no capacity check and leave
    /// the accept button's state untouched.
    /// </summary>
    private void SettingWhenSubMaster(ClubUserBase club_user_info, int receive_member_count, int index, ClubUserInfo me)
    {
        if (index < receive_member_count)
        {
            when_apply_member.SetActive(true);
            when_club_member.SetActive(false);

            ClubJoinReqInfo join_user = (ClubJoinReqInfo)club_user_info;
            club_user_nick.text = join_user.nickname;
            club_user_level.text = "" + join_user.fan;

            Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(join_user.tier));
            club_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);

            upgrade_user_edit.SetActive(false);
            downgrade_user_edit.SetActive(false);
            kick_user_edit.SetActive(false);
        }
        else if (index >= receive_member_count + 1)
        {
            when_apply_member.SetActive(false);
            when_club_member.SetActive(true);

            ClubUserInfo club_user = (ClubUserInfo)club_user_info;

            Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(club_user.tier));
            club_user_nick.text = club_user.nickname;
            club_user_level.text = "" + club_user.fan;
            club_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);

            if (club_user.club_grade == "master")
            {
                club_master_obj.SetActive(true);
                club_submaster_obj.SetActive(false);
                club_normal_obj.SetActive(false);
            }
            else if (club_user.club_grade == "submaster")
            {
                club_master_obj.SetActive(false);
                club_submaster_obj.SetActive(true);
                club_normal_obj.SetActive(false);
            }
            else if (club_user.club_grade == "normal")
            {
                club_master_obj.SetActive(false);
                club_submaster_obj.SetActive(false);
                club_normal_obj.SetActive(true);
            }

            ClubEditGrade(me, club_user);
        }
    }

    /// <summary>
    /// Normal viewers only get member rows, so the request group is always hidden.
    /// receive_member_count and index are not read here.
    /// </summary>
    private void SettingWhenNormal(ClubUserBase club_user_info, int receive_member_count, int index, ClubUserInfo me)
    {
        when_apply_member.SetActive(false);
        when_club_member.SetActive(true);

        when_apply_member.SetActive(false);
        when_club_member.SetActive(true);

        ClubUserInfo club_user = (ClubUserInfo)club_user_info;

        Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(club_user.tier));
        club_user_nick.text = club_user.nickname;
        club_user_level.text = "" + club_user.fan;
        club_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);

        if (club_user.club_grade == "master")
        {
            club_master_obj.SetActive(true);
            club_submaster_obj.SetActive(false);
            club_normal_obj.SetActive(false);
        }
        else if (club_user.club_grade == "submaster")
        {
            club_master_obj.SetActive(false);
            club_submaster_obj.SetActive(true);
            club_normal_obj.SetActive(false);
        }
        else if (club_user.club_grade == "normal")
        {
            club_master_obj.SetActive(false);
            club_submaster_obj.SetActive(false);
            club_normal_obj.SetActive(true);
        }

        ClubEditGrade(me, club_user);
    }

    /// <summary>
    /// Sets the edit controls by viewer and target grade. A master may demote and kick a submaster,
    /// and may promote and kick a normal member. A submaster may only kick a normal member. A
    /// normal viewer gets no controls, and no viewer gets controls on a master. Unrecognized grades
    /// leave the controls unchanged.
    /// </summary>
    private void ClubEditGrade(ClubUserInfo me, ClubUserInfo club_user)
    {
        //내가 마스터
        if (me.club_grade == "master")
        {
            //대상이 마스터
            if (club_user.club_grade == "master")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
            //대상이 부마스터
            else if (club_user.club_grade == "submaster")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(true);
                kick_user_edit.SetActive(true);
            }
            //대상이 일반
            else if (club_user.club_grade == "normal")
            {
                upgrade_user_edit.SetActive(true);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(true);
            }
        }
        //내가 부마스터
        else if (me.club_grade == "submaster")
        {
            //대상이 마스터
            if (club_user.club_grade == "master")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
            //대상이 부마스터
            else if (club_user.club_grade == "submaster")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
            //대상이 일반
            else if (club_user.club_grade == "normal")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(true);
            }
        }
        //내가 일반
        else if (me.club_grade == "normal")
        {
            //대상이 마스터
            if (club_user.club_grade == "master")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
            //대상이 부마스터
            else if (club_user.club_grade == "submaster")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
            //대상이 일반
            else if (club_user.club_grade == "normal")
            {
                upgrade_user_edit.SetActive(false);
                downgrade_user_edit.SetActive(false);
                kick_user_edit.SetActive(false);
            }
        }
    }
}
