/*
 * Season-end screen. On enable it moves under the MainCanvas, starts its Sfx and tells the server
 * the end notice was seen, writing a PlayerPrefs flag on success. SettingSeasonStartInfo reads the
 * tier from the previous season id and fills the tier icon, tier name, and the player's rank and
 * fan count. It then reorders the ranking list, ranked players first and unranked last, and opens
 * the scroll view at the player's row. Background taps are ignored until the Sfx reports an Impact
 * event; after that a tap builds a RewardProduction from the season rewards and destroys the
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;
using Network.Protocols;
using Network.Packet;

public class UISeasonEnd : MonoBehaviour
{
    SeasonEndInfo end_info;

    public DynamicScrollView season_end_scroll_view;

    public UnityEngine.UI.Image tier_icon;
    public MultiLanguageLabel tier;
    public MultiLanguageLabel rank;
    public UnityEngine.UI.Text fan;

    /// <summary>
    /// Set by the Sfx Impact event; OnClickBlurBtn accepts a tap only once this is true and clears
    /// it again when it does.
    /// </summary>
    bool anim_check = false;

    void OnEnable()
    {
        transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform);
        // Position, size delta and scale are reset after reparenting, so values carried from the
        // previous parent do not apply under the canvas.
        transform.localPosition = Vector3.zero;
        gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        transform.localScale = Vector3.one;
        GetComponent<Sfx>().StartSfx();

        // Assignment replaces any earlier callback, so re-enabling the screen does not stack
        // handlers.
        GetComponent<Sfx>().eventCallback = (p_sfx, p_eventType, p_slotNum) =>
        {
            if (p_eventType == SfxEventType.Impact)
            {
                anim_check = true;
            }
        };

        P_SeasonNoticeComplete.Req req = new P_SeasonNoticeComplete.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.ctg = "end";

        NetInterfaceApi.instance.SeasonNoticeComplete(req, (P_SeasonNoticeComplete.ResCallback Res) =>
        {
            if (Res.result != ENET_ERRORCODE.SUCCESS)
            {
                print("#network# NetInterfaceApi.instance.SeasonNoticeComplete:" + Res.result);

                if (Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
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
                Popup.ErrorCode error = new Popup.ErrorCode()
                {
                    Error_code = Res.result
                };
                error.Popup((bool ok) =>
                {
                });
                PopupManager.Instance.Push(error, true);
            }
            }
            else
            {
                // The "season_end" flag is written only after the server accepts the request.
                PlayerPrefs.SetString("season_end", "finish");
            }
        });
    }

    public void SettingSeasonStartInfo(SeasonEndInfo p_end_info)
    {
        if (p_end_info == null)
            return;

        end_info = p_end_info;

        // bf_season_id is split on underscores and read by position: "a_b_c" gives a, b and c, and
        // the second part must be an integer for int.Parse.
        string season_uid = p_end_info.bf_season_id.Split('_')[0];
        string season_tier = p_end_info.bf_season_id.Split('_')[1];
        string season_rank = p_end_info.bf_season_id.Split('_')[2];

        // The tier number picks one reward row, and that row's tier_name is looked up in the
        // player level table for the icon resource path.
        Data_Season_rewardInfo cur_season = DataManager.Instance.GetDataTableOnce<Data_Season_rewardInfo>(x => x.league_tier.Equals(int.Parse(season_tier)));

        Data_Player_LevelInfo tier_data = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.name_code.Equals(cur_season.tier_name));

        tier_icon.sprite = Resources.Load<Sprite>(tier_data.icon_res);

        tier.SetText(cur_season.tier_name);

        UserRankInfo my_info = p_end_info.ranking_list.Find(x => x.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq));

        if(my_info != null)
        {
            fan.text = my_info.fan.ToString();
            // A rank of 0 means unranked and is shown as "-".
            if(my_info.rank == 0)
            {
                rank.SetText("UI_4BelowTH_Ranking", "-");
            }
            else
            {
                rank.SetText("UI_4BelowTH_Ranking", my_info.rank);
            }
        }

        // Sorting first, then FindAll, keeps ranked entries in order, and the ForEach appends
        // rank-0 entries after them: ranks [0,2,1,0] become [1,2,0,0].
        p_end_info.ranking_list.Sort((x, y) =>
        {
            return x.rank.CompareTo(y.rank);
        });

       List<UserRankInfo> temp_list =p_end_info.ranking_list.FindAll(x => !x.rank.Equals(0));

        p_end_info.ranking_list.ForEach(x =>
        {
            if (x.rank.Equals(0))
            {
                temp_list.Add(x);
            }
        });

        p_end_info.ranking_list = temp_list;

        // Final order: ascending rank, players sharing a nonzero rank with the latest
        // last_play_time first, and every rank-0 entry last.
        p_end_info.ranking_list.Sort((x, y) =>
        {
            if (x.rank == y.rank &&
                x.rank != 0)
            {
                return y.last_play_time.CompareTo(x.last_play_time);
            }
            else
            {
                if (x.rank == y.rank) return 0;
                if (x.rank == 0) return 1;
                if (y.rank == 0) return -1;
                return x.rank.CompareTo(y.rank);
            }
        });

        // Row of the player's own entry, or 0 if the player is not listed; the scroll view opens
        // at this row.
        int idx = 0;

        for (int i = 0; i < p_end_info.ranking_list.Count; i++)
        {
            if (p_end_info.ranking_list[i].user_seq == Singleton<GameInstance>.instance.myInfo.user_seq)
            {
                idx = i;
                break;
            }
        }

        season_end_scroll_view.Init(p_end_info.ranking_list.Count, OnUpdateRankingListEntry, OnClickRankingListEntry, () => { }, idx);
    }

    void OnUpdateRankingListEntry(GameObject target, int index)
    {
        UISeasonRankElement rank_info = target.GetComponent<UISeasonRankElement>();
        // end_info.ranking_list is the reordered list assigned above, so row indices match the
        // count given to the scroll view.
        rank_info.SettingSeasonRank(end_info.ranking_list[index]);
    }

    void OnClickRankingListEntry(GameObject target, int index)
    {

    }

    public void OnClickBlurBtn()
    {
        if (anim_check && gameObject != null && gameObject.activeInHierarchy)
        {
            anim_check = false;

            RewardProduction reward_production = null;

            // The reward production is built from the season rewards and given end_info before the
            // screen is destroyed.
            reward_production = new RewardProduction(end_info.reward_info);
            reward_production.recieve_end_info = end_info;

            Destroy(gameObject);
        }
        // Every tap, accepted or not, sets Anim_SeasonEnd to ten times speed, so tapping
        // fast-forwards toward the Impact event. Destroy takes effect only at the end of the
        // frame, so this line still runs on an accepted tap.
        GetComponent<Animation>()["Anim_SeasonEnd"].speed = 10.0f;
    }
}
