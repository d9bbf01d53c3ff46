/*
 * Fills one mission row of a scrolling list from a server Mission record and the mission table row
 * found by its mission id. SetMissionElement sets the icon, name, progress text and slider, then
 * the reward slots. Daily missions show only the first slot plus a remaining-completions label;
 * other missions show each of the first three slots whose table category is set. It then picks
 * which of the claim button, shortcut button, finish stamp and fill background are visible, and
 * either grays out and disables the row's graphics and buttons or restores them. When the table
 * lookup succeeds, every one of these widgets is set again, so a recycled row keeps nothing from
 * the mission it showed before.
 */
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIMissionElement : DynamicScrollViewItem
{
    /// <summary>
    /// Table row of the mission last passed in; set to null when the lookup in SetMissionElement
    /// finds nothing.
    /// </summary>
    [HideInInspector]
    public Data_MissionInfo _missionInfo;

    [Header("MissionElement")]
    public Image mission_fill_bg;

    public MultiLanguageLabel mission_name;
    public MultiLanguageLabel mission_dailyCompleteTimes;
    public Image mission_Icon;
    public Text mission_qty;
    public Slider mission_qtySlider;
    /// <summary>
    /// Reward slot views: daily missions use only index 0, other missions map indices 0 to 2 to the
    /// table's reward_1 to reward_3 columns, and any further slots are hidden.
    /// </summary>
    public rewardElement[] mission_rewardIcon;

    public UICustomButton mission_shortcut;
    public UICustomButton mission_getReward;
    public Image mission_finish;

    public void SetMissionElement(Mission missionElement)
    {
        //테이블 셋팅
        _missionInfo = DataManager.Instance.GetData<Data_MissionInfo>(missionElement.mission_id);
        // Returning here leaves every widget showing the previous mission's values, because none
        // of the setup below runs.
        if (_missionInfo == null) { return; }

        //텍스트 셋팅
        mission_Icon.sprite = Resources.Load<Sprite>(_missionInfo.res_icon);
        mission_name.SetText(_missionInfo.mission_name, _missionInfo.cond_count);
        // Text and slider share the same numbers, e.g. cur_cond_count 3 and cond_count 10 give "3
        // / 10" with the slider at 3 of a maximum of 10.
        mission_qty.text = missionElement.cur_cond_count + " / " + _missionInfo.cond_count;
        mission_qtySlider.maxValue = _missionInfo.cond_count;
        mission_qtySlider.value = missionElement.cur_cond_count;

        //보상셋팅
        Reward reward = null;
        if (missionElement.mission_ctg == "daily")
        {
            // Completions left = table maximum minus rewards already claimed, e.g.
            // max_completeTimes 5 and cur_reward_count 2 pass 3 and 5 to the label.
            int curCompleteTimes = _missionInfo.max_completeTimes - missionElement.cur_reward_count;
            int maxCompleteTimes = _missionInfo.max_completeTimes;
            mission_dailyCompleteTimes.gameObject.SetActive(true);
            mission_dailyCompleteTimes.SetText("dailyM_cmpltTimes", curCompleteTimes, maxCompleteTimes);

            // For daily missions slot 0 is always shown from the reward_1 columns, even when
            // reward_1_ctg is empty, and every other slot is hidden.
            for (int i = 0; i < mission_rewardIcon.Length; i++)
            {
                if (i == 0)
                {
                    mission_rewardIcon[i].gameObject.SetActive(true);
                    // The Reward is built with an empty item id, and the table's item id replaces
                    // it only when it is set.
                    reward = new Reward(_missionInfo.reward_1_ctg, _missionInfo.reward_1_parts, _missionInfo.reward_1_qty, string.Empty);
                    if (!string.IsNullOrEmpty(_missionInfo.reward_1_item_id))
                    {
                        reward.itemId = _missionInfo.reward_1_item_id;
                    }
                    mission_rewardIcon[i].Setup(reward);
                }
                else
                {
                    mission_rewardIcon[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            mission_dailyCompleteTimes.gameObject.SetActive(false);
            // A slot is shown when its own reward column has a category; the item id is optional.
            bool[] hasReward =
            {
                !string.IsNullOrEmpty(_missionInfo.reward_1_ctg),
                !string.IsNullOrEmpty(_missionInfo.reward_2_ctg),
                !string.IsNullOrEmpty(_missionInfo.reward_3_ctg)
            };

            for (int i = 0; i < mission_rewardIcon.Length; i++)
            {
                // The length check keeps a prefab with more than three slots from indexing past
                // hasReward; those extra slots are hidden.
                if (i < hasReward.Length && hasReward[i])
                {
                    mission_rewardIcon[i].gameObject.SetActive(true);

                    switch (i)
                    {
                        case 0:
                            reward = new Reward(_missionInfo.reward_1_ctg, _missionInfo.reward_1_parts, _missionInfo.reward_1_qty, string.Empty);
                            if (!string.IsNullOrEmpty(_missionInfo.reward_1_item_id))
                            {
                                reward.itemId = _missionInfo.reward_1_item_id;
                            }
                            mission_rewardIcon[i].Setup(reward);
                            break;
                        case 1:
                            reward = new Reward(_missionInfo.reward_2_ctg, _missionInfo.reward_2_parts, _missionInfo.reward_2_qty, string.Empty);
                            if (!string.IsNullOrEmpty(_missionInfo.reward_2_item_id))
                            {
                                reward.itemId = _missionInfo.reward_2_item_id;
                            }
                            mission_rewardIcon[i].Setup(reward);
                            break;
                        case 2:
                            reward = new Reward(_missionInfo.reward_3_ctg, _missionInfo.reward_3_parts, _missionInfo.reward_3_qty, string.Empty);
                            if (!string.IsNullOrEmpty(_missionInfo.reward_3_item_id))
                            {
                                reward.itemId = _missionInfo.reward_3_item_id;
                            }
                            mission_rewardIcon[i].Setup(reward);
                            break;
                    }
                }
                else
                {
                    mission_rewardIcon[i].gameObject.SetActive(false);
                }
            }
        }

        //미션 완료 체크
        //완료보상횟수가 maxCompleteTimes 이상이면 -> 완료된미션
        if (missionElement.cur_reward_count >= _missionInfo.max_completeTimes)
        {
            //횟수다채웠을때
            if (string.IsNullOrEmpty(_missionInfo.chain))
            {
                // Reached when the reward was claimed max_completeTimes times or more and no chain
                // is set: every active Image and Text under the row gets the grayscale material
                // and every Button and UICustomButton is disabled. GetComponentsInChildren without
                // includeInactive returns only active objects, and it includes the row's own
                // transform.
                Transform[] objs = GetComponentsInChildren<Transform>();
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].GetComponent<Image>() != null)
                    {
                        objs[i].GetComponent<Image>().material = UILobby.instance.grayScale;
                    }
                    if (objs[i].GetComponent<Text>() != null)
                    {
                        objs[i].GetComponent<Text>().material = UILobby.instance.grayScale;
                    }
                    if (objs[i].GetComponent<Button>() != null)
                    {
                        objs[i].GetComponent<Button>().enabled = false;
                    }
                    if (objs[i].GetComponent<UICustomButton>() != null)
                    {
                        objs[i].GetComponent<UICustomButton>().enabled = false;
                    }
                }
                // The stamp is given the grayscale material directly, so it is gray even when it
                // was inactive during the pass above.
                mission_finish.material = UILobby.instance.grayScale;

                //미션 자체가 단순 이벤트용이라서 none 설정이 되어있는 미션이면
                if (_missionInfo.shortcut == "none")
                {
                    // A shortcut of "none" hides the stamp too, so a finished row of this kind
                    // shows no action or status widget.
                    mission_getReward.gameObject.SetActive(false);
                    mission_shortcut.gameObject.SetActive(false);
                    mission_finish.gameObject.SetActive(false);
                    mission_fill_bg.gameObject.SetActive(false);
                }
                else
                {
                    // Any other shortcut value shows the finish stamp in place of both buttons.
                    mission_getReward.gameObject.SetActive(false);
                    mission_shortcut.gameObject.SetActive(false);
                    mission_finish.gameObject.SetActive(true);
                    mission_fill_bg.gameObject.SetActive(false);
                }
            }
            else
            {
                // With a chain set, a mission at its completion limit still looks fully active,
                // but shows the finish stamp instead of the claim or shortcut buttons.
                mission_getReward.gameObject.SetActive(false);
                mission_shortcut.gameObject.SetActive(false);
                // The stamp is shown unless the shortcut is "none", in the same way as the branch
                // without a chain.
                mission_finish.gameObject.SetActive(_missionInfo.shortcut != "none");
                mission_fill_bg.gameObject.SetActive(false);
                // Because the buttons and fill background were just hidden, this pass does not
                // reach them: only active objects are returned, and materials are cleared and
                // buttons re-enabled on those alone.
                Transform[] objs = GetComponentsInChildren<Transform>();
                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].GetComponent<Image>() != null)
                    {
                        objs[i].GetComponent<Image>().material = null;
                    }
                    if (objs[i].GetComponent<Text>() != null)
                    {
                        objs[i].GetComponent<Text>().material = null;
                    }
                    if (objs[i].GetComponent<Button>() != null)
                    {
                        objs[i].GetComponent<Button>().enabled = true;
                    }
                    if (objs[i].GetComponent<UICustomButton>() != null)
                    {
                        objs[i].GetComponent<UICustomButton>().enabled = true;
                    }
                }
                // The stamp is set back to grayscale after the pass cleared its material.
                mission_finish.material = UILobby.instance.grayScale;
            }
        }
        else
        {
            // Claimable when completions run ahead of claims, e.g. cur_complete_count 3 and
            // cur_reward_count 2 show the claim button and the fill background.
            if (missionElement.cur_complete_count > missionElement.cur_reward_count)
            {
                mission_getReward.gameObject.SetActive(true);
                mission_shortcut.gameObject.SetActive(false);
                mission_finish.gameObject.SetActive(false);
                mission_fill_bg.gameObject.SetActive(true);
            }
            else
            {
                //미션 자체가 단순 이벤트용이라서 none 설정이 되어있는 미션이면
                if (_missionInfo.shortcut == "none")
                {
                    mission_getReward.gameObject.SetActive(false);
                    mission_shortcut.gameObject.SetActive(false);
                    mission_finish.gameObject.SetActive(false);
                    mission_fill_bg.gameObject.SetActive(false);
                }
                else
                {
                    mission_getReward.gameObject.SetActive(false);
                    // Not yet claimable: the shortcut button is shown, unless the shortcut is
                    // "none" as handled just above.
                    mission_shortcut.gameObject.SetActive(true);
                    mission_finish.gameObject.SetActive(false);
                    mission_fill_bg.gameObject.SetActive(false);
                }
            }

            //모두 활성화
            Transform[] objs = GetComponentsInChildren<Transform>();
            // Clears the grayscale material and re-enables buttons on every active child, undoing
            // a grayed state left by an earlier use of this recycled row.
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].GetComponent<Image>() != null)
                {
                    objs[i].GetComponent<Image>().material = null;
                }
                if (objs[i].GetComponent<Text>() != null)
                {
                    objs[i].GetComponent<Text>().material = null;
                }
                if (objs[i].GetComponent<Button>() != null)
                {
                    objs[i].GetComponent<Button>().enabled = true;
                }
                if (objs[i].GetComponent<UICustomButton>() != null)
                {
                    objs[i].GetComponent<UICustomButton>().enabled = true;
                }
            }
            // The stamp keeps the grayscale material even though it is normally hidden in this
            // branch.
            mission_finish.material = UILobby.instance.grayScale;
        }
    }
}
