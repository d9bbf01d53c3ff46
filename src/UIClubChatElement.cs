/*
 * Renders one club chat row. SettingChat reads a ChatData and handles two kinds of row. For the
 * "chat" category it parses the JSON body, fills a speech bubble, sizes the bubble by message
 * length and places it on the sender's side. For the join, withdraw, kick, grade_up, grade_down,
 * change_master and level_up categories it shows a centered notice, built from a label key and the
 * raw content, in place of the bubble. SettingChat stores the data and the message timestamp, and
 * Update reads both every frame to show the elapsed time, so SettingChat must run before the first
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Network.Packet;

public class UIClubChatElement : DynamicScrollViewItem
{
    /// <summary>
    /// Last data passed to SettingChat. Update checks its ctg every frame to decide whether the
    /// elapsed-time label is shown.
    /// </summary>
    private ChatData chat_savedata;

    public Text chat_nick;
    public Text chat_content;
    public GameObject chat_notify_group;
    public Image chat_notify_bg;
    public MultiLanguageLabel chat_notify;
    public MultiLanguageLabel chat_time;
    /// <summary>
    /// Timestamp of the shown message, copied from the parsed reg_dt and turned into a local
    /// DateTime by Update each frame. Notice rows leave it unchanged.
    /// </summary>
    public long chat_toDt;
    public Transform chat_bg;

    /// <summary>
    /// Bubble sprites and parent anchors, chosen by whether the sender's user_seq matches the local
    /// player's.
    /// </summary>
    public Sprite other_chat_bg;
    public Sprite my_chat_bg;
    public Transform other_chat_position;
    public Transform my_chat_position;

    //알림 배경
    public Sprite chat_notify_blue;
    public Sprite chat_notify_black;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Recomputes the time since chat_toDt against the server clock every frame and shows only the
    /// largest nonzero unit. TimeSpan.Days, Hours and Minutes are components, not totals: 1 day 5
    /// hours shows the day label with 1, and 90 minutes shows the hour label with 1.
    /// </summary>
    private void Update()
    {
        DateTime server_time = ClockManager.instance.serverTimeAsLocalDateTime;
        DateTime cur_dt = TimeUtil.TimestampToLocalDateTime(chat_toDt);
        TimeSpan d_time = server_time - cur_dt;

        if (chat_savedata.ctg.Equals("chat"))
        {
            chat_time.gameObject.SetActive(true);

            if (d_time.Days > 0)
            {
                chat_time.SetText("UI_RemainTime_Day", d_time.Days);
                // The localized text is read back after SetText and wrapped in a rich-text color
                // tag; the hour and minute branches repeat this pattern.
                string text = chat_time.text;
                chat_time.text = "<color=#b5baff>" + text + "</color>";
            }
            else
            {
                if (d_time.Hours > 0)
                {
                    chat_time.gameObject.SetActive(true);
                    chat_time.SetText("UI_RemainTime_Hour", d_time.Hours);
                    string text = chat_time.text;
                    chat_time.text = "<color=#b5baff>" + text + "</color>";
                }
                else
                {
                    if (d_time.Minutes > 0)
                    {
                        chat_time.gameObject.SetActive(true);
                        chat_time.SetText("UI_RemainTime_Min", d_time.Minutes);
                        string text = chat_time.text;
                        if (d_time.Minutes < 1)
                        {
                            chat_time.SetText("UI_RemainTime_Min", 1);
                            text = chat_time.text;
                        }
                        chat_time.text = "<color=#b5baff>" + text + "</color>";
                    }
                    else
                    {
                        chat_time.gameObject.SetActive(true);
                        // When Days, Hours and Minutes are all zero or below (under one minute, or
                        // a timestamp slightly ahead of the server clock), the label is cleared
                        // instead of showing a count.
                        chat_time.SetText(string.Empty);
                        chat_time.text = string.Empty;
                    }
                }
            }
        }
        else
        {
            // Notice rows never show a time.
            chat_time.gameObject.SetActive(false);
        }
    }

    public void SettingChat(ChatData chat_data)
    {
        chat_savedata = chat_data;

        // Each category is tested with its own if. Since ctg can equal only one string, at most
        // one block runs, and a ctg that matches none of them changes nothing but chat_savedata.
        if (chat_data.ctg.Equals("chat"))
        {
            chat_bg.gameObject.SetActive(true);
            chat_nick.gameObject.SetActive(true);
            chat_content.gameObject.SetActive(true);
            chat_time.gameObject.SetActive(true);

            chat_notify_group.SetActive(false);
            chat_notify.gameObject.SetActive(false);

            // The chat body is a JSON string, deserialized with JsonUtility into NormalChat for
            // the nickname, text, sender and timestamp.
            NormalChat n_chat = JsonUtility.FromJson<NormalChat>(chat_data.content);

            chat_nick.text = n_chat.nickname;
            chat_content.text = n_chat.content;
            chat_content.text.PadLeft(2);

            // Bubble width grows 16 units per character beyond 8, capped at 44 characters. For
            // example, 5 characters give 187, 20 give 187 + 12 × 16 = 379, and anything over 44
            // gives 187 + 36 × 16 = 763. The height stays 100.
            if (n_chat.content.Length > 44)
            {
                int Width_count = 44 - 8;
                chat_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(187 + (Width_count * 16), 100);
            }
            else if (n_chat.content.Length > 8)
            {
                int Width_count = n_chat.content.Length - 8;
                chat_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(187 + (Width_count * 16), 100);
            }
            else
            {
                chat_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(187, 100);
            }

            // Reparenting to the side anchor and zeroing local position and rotation puts the
            // bubble exactly on that anchor. The top-left pivot is the same on both sides; only
            // the sprite and text alignment differ.
            if (n_chat.user_seq == Singleton<GameInstance>.instance.myInfo.user_seq)
            {
                chat_bg.SetParent(my_chat_position);
                chat_bg.localPosition = Vector3.zero;
                chat_bg.localRotation = Quaternion.Euler(0, 0, 0);
                chat_bg.GetComponent<Image>().sprite = my_chat_bg;
                chat_bg.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
                chat_nick.alignment = TextAnchor.MiddleRight;
                chat_content.alignment = TextAnchor.MiddleRight;
                chat_time.alignment = TextAnchor.MiddleRight;
            }
            else
            {
                chat_bg.SetParent(other_chat_position);
                chat_bg.localPosition = Vector3.zero;
                chat_bg.localRotation = Quaternion.Euler(0, 0, 0);
                chat_bg.GetComponent<Image>().sprite = other_chat_bg;
                chat_bg.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
                chat_nick.alignment = TextAnchor.MiddleLeft;
                chat_content.alignment = TextAnchor.MiddleLeft;
                chat_time.alignment = TextAnchor.MiddleLeft;
            }

            chat_toDt = n_chat.reg_dt;
        }

        // Notice categories hide every bubble part and show the notice group. The background is
        // blue for join, grade_up, change_master and level_up, and black for withdraw, kick and
        // grade_down.
        if (chat_data.ctg.Equals("join"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_blue;
            chat_notify.alignment = TextAnchor.MiddleCenter;

            // The content string is passed as the label's argument, wrapped in a yellow rich-text
            // color tag; the notice blocks below do the same with their own keys.
            chat_notify.SetText("UI_Club_Desc_join", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("withdraw"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_black;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Desc_dropout", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("kick"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_black;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Desc_kick", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("grade_up"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_blue;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Desc_promote", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("grade_down"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_black;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Desc_demote", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("change_master"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_blue;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Desc_Mandatory", "<color=#FFe745>" + chat_data.content + "</color>");
        }

        if (chat_data.ctg.Equals("level_up"))
        {
            chat_bg.gameObject.SetActive(false);
            chat_nick.gameObject.SetActive(false);
            chat_content.gameObject.SetActive(false);
            chat_time.gameObject.SetActive(false);

            chat_notify_group.SetActive(true);
            chat_notify.gameObject.SetActive(true);

            chat_notify_bg.sprite = chat_notify_blue;

            chat_notify.alignment = TextAnchor.MiddleCenter;
            chat_notify.SetText("UI_Club_Levelup", "<color=#FFe745>" + chat_data.content + "</color>");
        }
    }
}
