/*
 * Plays a staged reveal of reward items and then returns the screen to the shop view. Start hides
 * this object and passes receive_reward_items to RandomBoxShow. RandomBoxShow turns each item into
 * a Reward, switches the scene objects over to the reveal and chains Sfx impact callbacks: a truck
 * arrives, the box plays, then the gacha performance shows the first card. Each card impact
 * advances reward_idx and sets impacting, which gates OnClickPerformance. Later clicks show the
 * remaining cards, then a summary of every reward, and a final click restores the shop UI and
 * destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Events;
using UnityEngine.UI;



public class Show_RandomBox : MonoBehaviour
{
    [Header("randomBox_performance")]
    public Sfx performance_gachya;
    public GameObject performance_box;
    public rewardElement showElement;
    /// <summary>
    /// Index into r of the card being shown. The card impact callback increments it, so once N
    /// cards have landed it equals N, and OnClickPerformance compares it with the item count.
    /// </summary>
    int reward_idx;
    Reward[] r;
    /// <summary>
    /// Stays false until the first card's impact fires, so clicks during the truck and box
    /// animations only log. Nothing shown here sets it back to false afterwards, so later clicks
    /// are limited only by whether the card animation is still playing.
    /// </summary>
    bool impacting = false;
    public rewardElement[] final_rewards;

    /// <summary>
    /// Layout parents for the summary cards: middle holds five or fewer rewards, while up and down
    /// split larger sets into two rows.
    /// </summary>
    public Transform up_standrad;
    public Transform middle_standrad;
    public Transform down_standrad;

    public GameObject final_reward_Obj;

    /// <summary>
    /// Holds the same list reference passed to RandomBoxShow, not a copy, so OnClickPerformance
    /// reads the items the reveal was built from.
    /// </summary>
    List<Network.Packet.ItemCategory> reward_items_clone;

    public GameObject next_btn;

    /// <summary>
    /// Start reads these receive_ fields, so they must be assigned before it runs.
    /// </summary>
    [HideInInspector]
    [Header("receive_information")]
    public List<Network.Packet.ItemCategory> receive_reward_items;
    [HideInInspector]
    public GameObject receive_mainCam_Pos;
    [HideInInspector]
    public Sfx receive_randomBox_show;
    [HideInInspector]
    public Animation receive_truck;
    [HideInInspector]
    public GameObject receive_top_UI;
    [HideInInspector]
    public GameObject receive_shop_enable;
    [HideInInspector]
    public GameObject receive_random_box;


    private void Start()
    {
        // Help is hidden for the whole reveal and re-enabled only when the final click closes it.
        UI_top.instance.SettingHelp(false);

        // Deactivating the object does not stop the rest of Start, so the reveal still begins
        // right after.
        gameObject.SetActive(false);
        RandomBoxShow(receive_reward_items);
    }

    public void RandomBoxShow(List<Network.Packet.ItemCategory> reward_items)
    {
        // Swaps the camera, top UI and box objects from the shop view to the reveal view; the
        // final click in OnClickPerformance reverses each of these toggles.
        receive_random_box.gameObject.SetActive(true);
        receive_mainCam_Pos.gameObject.SetActive(false);
        receive_randomBox_show.gameObject.SetActive(true);
        receive_top_UI.gameObject.SetActive(false);
        next_btn.SetActive(true);

        reward_items_clone = reward_items;

        reward_idx = 0;

        r = null;
        r = new Reward[reward_items.Count];

        for (int i = 0; i < reward_items.Count; i++)
        {
            // One Reward per item in list order, so r[i] always describes reward_items[i].
            r[i] = new Reward(reward_items[i].ctg, reward_items[i].parts, reward_items[i].reward_qty, reward_items[i].item_id);
        }

        // Impact events are told apart by slot name: "0" starts the truck arrival and "1" starts
        // the gacha performance. Other slot names are ignored.
        receive_randomBox_show.eventCallback = (sfx, eventType, slotName) =>
        {
            if (eventType == SfxEventType.Impact)
            {
                switch (slotName)
                {
                    case "0":
                        // Rewinding before playing lets the truck and box animations start from
                        // their first frame each time.
                        AnimUtil.SetPositionToBegin(receive_truck);
                        AnimUtil.PlayAnimForward(receive_truck, "truck"); //트럭 도착연출

                        AnimUtil.SetPositionToBegin(receive_random_box.GetComponent<Animation>());

                        // Assigning the callback replaces any earlier one. When the truck lands,
                        // the box sfx starts and the shop's skip button is hidden.
                        receive_truck.GetComponent<Sfx>().eventCallback = (p_sfx, p_eventType, p_slotName) =>
                        {
                            if (p_eventType == SfxEventType.Impact)
                            {
                                receive_random_box.GetComponent<Sfx>().StartSfx();
                                UISectionShopManagement ui_management = UIManager.instance.GetUi(UiId.UISectionShopManagement) as UISectionShopManagement;
                                ui_management.skip_btn.SetActive(false);
                            }
                        };
                        break;

                    case "1":
                        performance_gachya.gameObject.SetActive(true);
                        performance_box.SetActive(true);
                        performance_gachya.StartSfx();

                        performance_gachya.eventCallback = (per_sfx, per_eventType, per_slotName) =>
                        {
                            if (per_eventType == SfxEventType.Impact)
                            {
                                impacting = false;

                                showElement.gameObject.SetActive(true);

                                // reward_idx was reset to 0 above, so this first reveal always
                                // shows r[0].
                                showElement.Setup(r[reward_idx]);
                                showElement.GetComponent<Sfx>().StartSfx();
                                // Example with three items: the first card's impact moves
                                // reward_idx from 0 to 1 and sets impacting. Clicks then show r[1]
                                // and r[2], each impact adding one, until reward_idx reaches 3 and
                                // the next click opens the summary.
                                showElement.GetComponent<Sfx>().eventCallback = (card_sfx, card_eventType, card_slotName) =>
                                {
                                    if (card_eventType == SfxEventType.Impact)
                                    {
                                        if (reward_idx < reward_items.Count)
                                        {
                                            print("reward_idx ==> " + reward_idx);
                                            reward_idx++;
                                            impacting = true;
                                        }
                                    }
                                };

                            }
                        };
                        break;
                }
            }
        };

        // The callback has to be in place before this starts, because this sfx raises the slot "0"
        // and "1" events.
        receive_randomBox_show.StartSfx();
    }

    public void OnClickPerformance()
    {
        if (impacting)
        {
            if (reward_idx < reward_items_clone.Count)
            {
                print("reward_idx ==> " + reward_idx + "reward_items_clone.Count ==> " + reward_items_clone.Count);
                // A click while the card is still animating is ignored rather than restarting it.
                if (!showElement.GetComponent<Animation>().isPlaying)
                {
                    showElement.Setup(r[reward_idx]);
                    showElement.GetComponent<Sfx>().StartSfx();
                }
            }
            else
            {
                // The end takes two clicks: the first click after the last card builds the
                // summary, and the next click, with the summary active, closes the reveal.
                if (final_reward_Obj.activeInHierarchy)
                {
                    GuideManager.SetGuideMode(true);
                    GuideManager.ActiveGuide("tutorial_Shopsub");

                    print("연출 완전 종료");

                    next_btn.SetActive(false);
                    performance_gachya.gameObject.SetActive(false);
                    final_reward_Obj.SetActive(false);
                    receive_mainCam_Pos.gameObject.SetActive(true);
                    receive_randomBox_show.gameObject.SetActive(false);
                    receive_top_UI.gameObject.SetActive(true);
                    receive_shop_enable.gameObject.SetActive(true);
                    UI_top.instance.SettingHelp(true);
                    // Destroy is deferred to the end of the frame, so the monetary refresh below
                    // still runs.
                    Destroy(this.gameObject);

                    // Refreshes the top bar's currency display from pre_gold and pre_cash.
                    UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
                }
                else
                {
                    final_reward_Obj.SetActive(true);
                    final_reward_Obj.GetComponent<Sfx>().StartSfx();
                    final_reward_Obj.GetComponent<Sfx>().eventCallback = (final_sfx, final_eventType, final_slotName) =>
                    {
                        if (final_eventType == SfxEventType.Impact)
                        {
                            final_reward_Obj.GetComponent<Sfx>().AnimEvent_PlayAnim("Anim_randombox_gradeup2");
                        }
                    };

                    performance_box.SetActive(false);
                    showElement.gameObject.SetActive(false);

                    Reward socket_reward = null;

                    // Fills the summary slots in item order. For example, with seven items, slots
                    // 0-4 go under up_standrad, 5-6 under down_standrad, and any later slots are
                    // hidden. With four items, slots 0-3 go under middle_standrad.
                    for (int i = 0; i < final_rewards.Length; i++)
                    {
                        if (i < reward_items_clone.Count)
                        {
                            socket_reward = new Reward(reward_items_clone[i].ctg, reward_items_clone[i].parts, reward_items_clone[i].reward_qty, reward_items_clone[i].item_id);
                            final_rewards[i].Setup(socket_reward);
                            final_rewards[i].gameObject.SetActive(true);

                            if (reward_items_clone.Count <= 5)
                            {
                                final_rewards[i].transform.SetParent(middle_standrad);
                            }
                            else
                            {
                                if (i < 5)
                                    final_rewards[i].transform.SetParent(up_standrad);
                                else
                                    final_rewards[i].transform.SetParent(down_standrad);
                            }

                        }
                        else
                        {
                            final_rewards[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            // Clicks before the first card has landed only log.
            print("연출 중간에 누르는거냐");
        }
    }
}
