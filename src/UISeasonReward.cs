/*
 * Season reward table popup. On enable it moves under the MainCanvas and resets its transform.
 * SettingReward fills each row with a rank range and a reward box icon for one league tier. A
 * background tap destroys the popup and clears the main screen's season_list.
 */
using System.Collections.Generic;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;

public class UISeasonReward : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform);
        transform.localPosition = Vector3.zero;
        gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        transform.localScale = Vector3.one;
    }

    [System.Serializable]
    public class SeasonReward
    {
        public MultiLanguageLabel reward_ranking_txt;
        public Image reward_box_icon;
    }

    public List<SeasonReward> season_reward;

    public void SettingReward(string p_season_tier)
    {
        // Reward rows for the tier are sorted by min_rank and matched to season_reward by index,
        // so the tier needs at least as many rows as the table shows.
        List<Data_Season_rewardInfo> cur_rewards = DataManager.Instance.GetDataTable<Data_Season_rewardInfo>(x => x.league_tier.Equals(int.Parse(p_season_tier)));
        cur_rewards.Sort((x, y) =>
        {
            return x.min_rank.CompareTo(y.min_rank);
        });

        for (int i = 0; i < season_reward.Count; i++)
        {
            string t = null;

            // The range is built in two steps: max_rank is first formatted through the ranking
            // label key, then "min_rank ~ " is put in front and set as the final text. For min 1
            // and max 10 this gives "1 ~ " followed by the label's formatted 10.
            t = cur_rewards[i].min_rank + " ~ ";
            season_reward[i].reward_ranking_txt.SetText("UI_4BelowTH_Ranking", cur_rewards[i].max_rank);

            t += season_reward[i].reward_ranking_txt.text;
            season_reward[i].reward_ranking_txt.SetText(t);
            season_reward[i].reward_box_icon.sprite = Resources.Load<Sprite>(cur_rewards[i].res_icon);
        }

    }

    public void OnClickBlurBtn()
    {
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
            // This still runs after the Destroy call, because Destroy takes effect only at the end
            // of the frame.
            UISectionMainManagement ui = UIManager.instance.GetUi(UiId.UISectionMainManagement) as UISectionMainManagement;
            ui.season_list.Clear();
        }
    }
}
