/*
 * Fills one read-only club member profile row with the tier icon, the tier as level text, the
 * nickname and a single grade badge. It also keeps an online status label current.
 * SetClubProfileElement stores the user and sets an initial status, and Update rewrites that label
 * every frame from the live flag and the time since alive_dt. No edit controls are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Network.Packet;

public class UIClubProfileElement : DynamicScrollViewItem
{
    public Image user_tier_icon;
    public Text user_level;
    public Text user_nick;
    public MultiLanguageLabel user_live_txt;
    public GameObject user_master_obj;
    public GameObject user_submaster_obj;
    public GameObject user_normal_obj;

    /// <summary>
    /// Set by SetClubProfileElement; Update does nothing while it is null.
    /// </summary>
    private ClubUserInfo cur_club_user = null;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The local player and any live member show connected. Otherwise the row shows the largest
    /// nonzero of Days, Hours or Minutes since alive_dt: 2 days 4 hours shows 2 days, 45 minutes
    /// shows 45 minutes, and anything under a minute shows 1 minute.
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
            user_live_txt.SetText("UI_Social_IsConnect");
            user_live_txt.text = ("<color=#ffe745>" + user_live_txt.text + "</color>");
        }
        else
        {
            if (cur_club_user.live)
            {
                user_live_txt.SetText("UI_Social_IsConnect");
                user_live_txt.text = ("<color=#ffe745>" + user_live_txt.text + "</color>");
            }
            else
            {
                if (d_time.Days > 0)
                {
                    user_live_txt.SetText("UI_RemainTime_Day", d_time.Days);
                    string text = user_live_txt.text;
                    user_live_txt.text = ("<color=#b5baff>" + text + "</color>");
                }
                else
                {
                    if (d_time.Hours > 0)
                    {
                        user_live_txt.gameObject.SetActive(true);
                        user_live_txt.SetText("UI_RemainTime_Hour", d_time.Hours);
                        string text = user_live_txt.text;
                        user_live_txt.text = ("<color=#b5baff>" + text + "</color>");
                    }
                    else
                    {
                        if (d_time.Minutes > 0)
                        {
                            user_live_txt.gameObject.SetActive(true);
                            user_live_txt.SetText("UI_RemainTime_Min", d_time.Minutes);

                            string text = user_live_txt.text;
                            if (d_time.Minutes < 1)
                            {
                                user_live_txt.SetText("UI_RemainTime_Min", 1);
                                text = user_live_txt.text;
                            }
                            user_live_txt.text = ("<color=#b5baff>" + text + "</color>");
                        }
                        else
                        {
                            // Zero elapsed time, or an alive_dt ahead of the server clock, also
                            // lands here.
                            user_live_txt.gameObject.SetActive(true);
                            user_live_txt.SetText("UI_RemainTime_Min", 1);
                            string text = user_live_txt.text;
                            user_live_txt.text = ("<color=#b5baff>" + text + "</color>");
                        }
                    }
                }
            }
        }
    }

    public void SetClubProfileElement(ClubUserInfo club_user_info)
    {
        cur_club_user = club_user_info;

        Data_Player_LevelInfo player_level_table = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(club_user_info.tier));
        user_tier_icon.sprite = Resources.Load<Sprite>(player_level_table.icon_res);
        // The level text is the tier value, the same value used to look up the tier icon above.
        user_level.text = "Lv " + club_user_info.tier;
        user_nick.text = club_user_info.nickname;

        // Exactly one grade badge is active. An unrecognized grade leaves the badges as they were.
        if (club_user_info.club_grade == "master")
        {
            user_master_obj.SetActive(true);
            user_submaster_obj.SetActive(false);
            user_normal_obj.SetActive(false);
        }
        else if (club_user_info.club_grade == "submaster")
        {
            user_master_obj.SetActive(false);
            user_submaster_obj.SetActive(true);
            user_normal_obj.SetActive(false);
        }
        else if (club_user_info.club_grade == "normal")
        {
            user_master_obj.SetActive(false);
            user_submaster_obj.SetActive(false);
            user_normal_obj.SetActive(true);
        }

        // Initial status only; Update replaces it every frame once cur_club_user is set.
        if (club_user_info.live)
        {
            user_live_txt.SetText("UI_Social_IsConnect");
        }
        else
        {
            user_live_txt.SetText("접속중?");
        }
    }
}
