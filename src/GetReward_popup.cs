/*
 * Shows a reward popup whose slots are filled from one of four reward sources, chosen by the type
 * of the RewardProduction passed to Setup. Each GetRewardAchievements overload activates the
 * popup, turns on one slot per reward and configures it. It then starts the final box animation
 * and hooks its Impact event to play a grade-up animation. Closing restores the top bar's earlier
 * gold and cash and destroys the popup instances in the shared removal list. For mission-list
 * rewards it tweens mission progress to zero before refreshing the list; for season rewards it
 * opens the season-start screen from saved prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Network.Packet;
using Firebase.Analytics;

public class GetReward_popup : MonoBehaviour
{
    public List<GameObject> receive_remove_list;
    public GameObject reward_popup;
    public Sfx final_reward;

    /// <summary>
    /// Slot widgets filled in order. Slots beyond the reward count are hidden.
    /// </summary>
    public rewardElement[] reward_element;

    UISectionMissionManagement mission_mgr;

    UIMissionElement cur_mission_element;

    /// <summary>
    /// Remembered from Setup so that CancelGetRewardPopup knows which post-close step to run.
    /// </summary>
    Reward_PopupType popup_type;

    RewardProduction _rewardProduction = new RewardProduction();

    public void Setup(RewardProduction p_reward_production)
    {
        popup_type = p_reward_production.type;
        // The type decides which RewardProduction field is read; the other fields are ignored.
        switch (p_reward_production.type)
        {
            case Reward_PopupType.MISSION_LIST:
                GetRewardAchievements(p_reward_production.mission_element);
                break;
            case Reward_PopupType.MISSION_PT:
                GetRewardAchievements(p_reward_production.mission_reward_element);
                break;
            case Reward_PopupType.SHOP:
                GetRewardAchievements(p_reward_production.item_ctg_list);
                break;
            case Reward_PopupType.SEASON:
                GetRewardAchievements(p_reward_production.item_ctg);
                break;
        }
    }

    // activity 보상
    public void GetRewardAchievements(Data_Mission_achievementsInfo element)
    {
        reward_popup.gameObject.SetActive(true);

        Reward reward = null;

        int reward_amount = 0;

        // Count depends on reward quantities, so a reward without an item id still counts.
        if (element.reward_1_qty > 0)
            reward_amount += 1;
        if (element.reward_2_qty > 0)
            reward_amount += 1;
        if (element.reward_3_qty > 0)
            reward_amount += 1;

        // Slot i shows reward i+1 while i is below the count. For example, a count of 2 fills
        // slots 0 and 1 from rewards 1 and 2 and hides every later slot.
        for (int i = 0; i < reward_element.Length; i++)
        {
            if (i < reward_amount)
            {
                reward_element[i].gameObject.SetActive(true);
                switch (i)
                {
                    case 0:
                        reward = new Reward(element.reward_1_ctg, element.reward_1_parts, element.reward_1_qty);
                        // The item id is set only when one is present; otherwise the Reward keeps
                        // whatever its constructor gave it.
                        if(!string.IsNullOrEmpty(element.reward_1_item_id))
                        {
                            reward.itemId = element.reward_1_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                    case 1:
                        reward = new Reward(element.reward_2_ctg, element.reward_2_parts, element.reward_2_qty);
                        if (!string.IsNullOrEmpty(element.reward_2_item_id))
                        {
                            reward.itemId = element.reward_2_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                    case 2:
                        reward = new Reward(element.reward_3_ctg, element.reward_3_parts, element.reward_3_qty);
                        if (!string.IsNullOrEmpty(element.reward_3_item_id))
                        {
                            reward.itemId = element.reward_3_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                }
            }
            else
            {
                reward_element[i].gameObject.SetActive(false);
            }
        }

        // The final box animation starts at once. The callback replaces any earlier one on this
        // Sfx and chains the grade-up animation when an Impact event fires.
        final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_Final");
        final_reward.eventCallback = delegate (Sfx final_sfx, SfxEventType final_eventType, string final_slotName)
        {
            if (final_eventType == SfxEventType.Impact)
            {
                final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_gradeup2");
            }
        };
    }

    // 퀘스트 + 출석 보상
    public void GetRewardAchievements(UIMissionElement element)
    {
        // Kept for the close handler, which tweens this element's progress slider.
        cur_mission_element = element;
        reward_popup.gameObject.SetActive(true);

        Reward reward = null;

        int reward_amount = 0;

        // Same counting and slot filling as the achievements overload, read from the element's
        // mission info.
        if (element._missionInfo.reward_1_qty > 0)
            reward_amount += 1;
        if (element._missionInfo.reward_2_qty > 0)
            reward_amount += 1;
        if (element._missionInfo.reward_3_qty > 0)
            reward_amount += 1;

        for (int i = 0; i < reward_element.Length; i++)
        {
            if (i < reward_amount)
            {
                reward_element[i].gameObject.SetActive(true);
                switch (i)
                {
                    case 0:
                        reward = new Reward(element._missionInfo.reward_1_ctg, element._missionInfo.reward_1_parts, element._missionInfo.reward_1_qty);
                        if (!string.IsNullOrEmpty(element._missionInfo.reward_1_item_id))
                        {
                            reward.itemId = element._missionInfo.reward_1_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                    case 1:
                        reward = new Reward(element._missionInfo.reward_2_ctg, element._missionInfo.reward_2_parts, element._missionInfo.reward_2_qty);
                        if (!string.IsNullOrEmpty(element._missionInfo.reward_2_item_id))
                        {
                            reward.itemId = element._missionInfo.reward_2_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                    case 2:
                        reward = new Reward(element._missionInfo.reward_3_ctg, element._missionInfo.reward_3_parts, element._missionInfo.reward_3_qty);
                        if (!string.IsNullOrEmpty(element._missionInfo.reward_3_item_id))
                        {
                            reward.itemId = element._missionInfo.reward_3_item_id;
                        }
                        reward_element[i].Setup(reward);
                        break;
                }
            }
            else
            {
                reward_element[i].gameObject.SetActive(false);
            }
        }
        

        final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_Final");
        final_reward.eventCallback = delegate (Sfx final_sfx, SfxEventType final_eventType, string final_slotName)
        {
            if (final_eventType == SfxEventType.Impact)
            {
                final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_gradeup2");
            }
        };
    }

    // 상점 BP 마일스톤 + 시즌 레벨업 보상
    public void GetRewardAchievements(List<ItemCategory> element)
    {
        reward_popup.gameObject.SetActive(true);   
        // All slots are hidden first, so a shorter list leaves no slots showing from earlier
        // content.
        for (int i = 0; i < reward_element.Length; i++)
        {
            reward_element[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < element.Count; i++)
        {
            // At most ten items are displayed; later entries are skipped.
            if (i < 10)
            {
                reward_element[i].gameObject.SetActive(true);
                Reward reward = new Reward(element[i].ctg, element[i].parts, element[i].reward_qty, element[i].item_id);
                reward_element[i].Setup(reward);
            }
            
        }

        final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_Final");
        final_reward.eventCallback = delegate (Sfx final_sfx, SfxEventType final_eventType, string final_slotName)
        {
            if (final_eventType == SfxEventType.Impact)
            {
                final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_gradeup2");
            }
        };
    }

    // 시즌 보상
    public void GetRewardAchievements(ItemCategory element)
    {
        reward_popup.gameObject.SetActive(true);
        for (int i = 0; i < reward_element.Length; i++)
        {
            reward_element[i].gameObject.SetActive(false);
        }

        // A single item always goes in the first slot.
        reward_element[0].gameObject.SetActive(true);
        Reward reward = new Reward(element.ctg, element.parts, element.reward_qty, element.item_id);
        reward_element[0].Setup(reward);
        
        final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_Final");
        final_reward.eventCallback = delegate (Sfx final_sfx, SfxEventType final_eventType, string final_slotName)
        {
            if (final_eventType == SfxEventType.Impact)
            {
                final_reward.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_gradeup2");
            }
        };
    }

    public void CancelGetRewardPopup()
    {
        // The top bar reverts to the earlier gold and cash values held by UI_top.
        if(UI_top.instance != null) UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);

        reward_popup.gameObject.SetActive(false);

        // Destroys every popup registered in the shared list, including this one, then empties the
        // list so the owning RewardProduction can spawn again. Unity destroys objects at the end
        // of the frame, so the steps below still run.
        for (int i = 0; i < receive_remove_list.Count; i++)
        {
            Destroy(receive_remove_list[i]);
        }
        receive_remove_list.Clear();   

        if (popup_type == Reward_PopupType.MISSION_LIST)
        {
            mission_mgr = UIManager.instance.GetUi(UiId.UISectionMissionManagement) as UISectionMissionManagement;

            // The quantity label is hidden while the slider tweens from the mission's condition
            // count to 0. Once the value reaches 0, the mission list is refreshed with this
            // element and the label reappears.
            cur_mission_element.mission_qty.gameObject.SetActive(false);
            EANumberTween numberTween = EANumberTween.Start(cur_mission_element._missionInfo.cond_count, 0, 0.5f, 0.5f);
            numberTween.onUpdate = delegate (EANumberTween.Event e)
            {
                cur_mission_element.mission_qtySlider.value = e.number;

                if (e.number <= 0)
                {
                    mission_mgr.UpdateMissionList(cur_mission_element);
                    cur_mission_element.mission_qty.gameObject.SetActive(true);
                }
            };
        }

        if(popup_type == Reward_PopupType.SEASON)
        {
            // The season-start screen gets its info from JSON stored under the save_season_start
            // pref key.
            GameObject s_start_obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Season/SeasonStart"));
            SeasonStartInfo info = JsonUtility.FromJson<SeasonStartInfo>(PlayerPrefs.GetString("save_season_start"));
            s_start_obj.GetComponent<UISeasonStart>().SettingSeasonStartInfo(info);
        }
    }
}
