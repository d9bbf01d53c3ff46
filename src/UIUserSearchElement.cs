/*
 * Fills and refreshes one row of a friend search result. SetUserSearchElement stores the searched
 * user's info and shows the tier icon, fan count and nickname. It enables the add-friend button
 * only when the friend list has room, the user is not already a friend, requests are allowed, no
 * application is pending, and the row is not the local player. Update must run after that call
 * because it reads the stored info every frame. It recomputes the status label from the server
 * clock and the user's last alive timestamp. The label shows connected in one color, or a day,
 * hour or minute count in another.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;
using Network.Protocols;
using Network.Packet;


public class UIUserSearchElement : DynamicScrollViewItem
{
    public Image user_tier_icon;
    public Text user_fan;
    public Text user_name;
	public Image user_status_img;
    public MultiLanguageLabel user_status;
    public UICustomButton user_add_btn;
    private long user_seq;

    private SearchFriendInfo cur_friends_info;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        // Elapsed time is the server time, as local time, minus the alive timestamp converted to
        // local time.
        DateTime my = ClockManager.instance.serverTimeAsLocalDateTime;
        DateTime friend = TimeUtil.TimestampToLocalDateTime(cur_friends_info.alive_dt);
        TimeSpan timeSpan = my - friend;

        // The local player's own row always reads as connected.
        if (cur_friends_info.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq))
        {
            user_status.SetText("UI_Social_IsConnect");
            user_status.text = "<color=" + "#ffe745" + ">" + user_status.text + "</color>";
        }
        else
        {
            if (cur_friends_info.live)
            {
                user_status.SetText("UI_Social_IsConnect");
                user_status.text = "<color=" + "#ffe745" + ">" + user_status.text + "</color>";
            }
            else
            {
                // The largest non-zero unit is shown. For example, 1 day 3 hours shows a day count
                // of 1, and 2 hours 40 minutes shows 2 hours.
                if (timeSpan.Days > 0)
                {
                    user_status.SetText("UI_RemainTime_Day", timeSpan.Days);

                    string status_txt = user_status.text;
                    user_status.text = "<color=" + "#b5baff" + ">" + status_txt + "</color>";
                }
                else if (timeSpan.Hours > 0)
                {
                    user_status.gameObject.SetActive(true);
                    user_status.SetText("UI_RemainTime_Hour", timeSpan.Hours);

                    string status_txt = user_status.text;
                    user_status.text = "<color=" + "#b5baff" + ">" + status_txt + "</color>";
                }
                else if (timeSpan.Minutes > 0)
                {
                    user_status.gameObject.SetActive(true);
                    user_status.SetText("UI_RemainTime_Min", timeSpan.Minutes);

                    string status_txt = user_status.text;
                    if (timeSpan.Minutes < 1)
                    {
                        user_status.SetText("UI_RemainTime_Min", 1);
                        status_txt = user_status.text;
                    }

                    user_status.text = "<color=" + "#b5baff" + ">" + status_txt + "</color>";
                }
                else
                {
                    // Spans under one minute, including negative ones when the alive time is ahead
                    // of the server clock, are shown as 1 minute.
                    user_status.gameObject.SetActive(true);
                    user_status.SetText("UI_RemainTime_Min", 1);

                    string status_txt = user_status.text;
                    user_status.text = "<color=" + "#b5baff" + ">" + status_txt + "</color>";
                }
            }
        }
    }

    public void SetUserSearchElement(SearchFriendInfo friend_info, List<long> apply_user_seq = null)
    {
        cur_friends_info = friend_info;

        // The tier icon comes from the level table row whose current_level equals the user's tier.
        Data_Player_LevelInfo LvInfo = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(friend_info.tier));
        user_tier_icon.sprite = Resources.Load<Sprite>(LvInfo.icon_res);
        user_fan.text = friend_info.fan.ToString();
        user_name.text = friend_info.nickname;
        user_seq = friend_info.user_seq;
        // With 50 or more friends, the button is greyed with the gray-scale material and disabled,
        // whatever the other checks would say.
        if (Singleton<GameInstance>.instance.mySocialInfo.my_friends.Count >= 50)
        {
            user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
            user_add_btn.enabled = false;
        }
        else
        {
            // The button is enabled only for a user who is not already a friend and whose
            // friendReq flag is set.
            if (!Singleton<GameInstance>.instance.mySocialInfo.my_friends.Exists(x => x.user_seq.Equals(friend_info.user_seq)))
            {
                if (friend_info.friendReq)
                {
                    user_add_btn.GetComponent<Image>().material = null;
                    user_add_btn.enabled = true;
                }
                else
                {
                    user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                    user_add_btn.enabled = false;
                }
            }
            else
            {
                user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                user_add_btn.enabled = false;
            }

            // Users whose seq appears in apply_user_seq are disabled afterwards, overriding the
            // enable above.
            if (apply_user_seq != null)
            {
                for (int i = 0; i < apply_user_seq.Count; ++i)
                {
                    if (apply_user_seq[i] == friend_info.user_seq)
                    {
                        user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                        user_add_btn.enabled = false;
                    }
                }
            }
        }

        // The own-row check runs last, so no earlier branch can leave the button enabled for the
        // local player.
        if (friend_info.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq))
        {
            user_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
            user_add_btn.enabled = false;
        }
    }
}
