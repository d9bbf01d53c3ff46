/*
 * Describes one reward presentation and spawns the popup for it right away. Each typed constructor
 * sets the type and goes through SetRewardProduction, which stores the source data and calls
 * InstantiateRewardPrefab. That method loads the popup prefab under the main canvas, sizes it to
 * its anchors, and passes this object to the popup's Setup. It also shares the removal list, so
 * the popup can destroy itself on close.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Packet;
using Network.Protocols;

public class RewardProduction
{
    public SeasonEndInfo recieve_end_info;
    public Reward_PopupType type;

    public Data_Mission_achievementsInfo mission_reward_element;
    public UIMissionElement mission_element;

    public List<ItemCategory> item_ctg_list;
    public ItemCategory item_ctg;

    /// <summary>
    /// Popups spawned by this instance. The list is shared by reference with each popup, which
    /// clears it on close.
    /// </summary>
    List<GameObject> remove_list = new List<GameObject>();

    /// <summary>
    /// The parameterless constructor creates no popup until SetRewardProduction is called.
    /// </summary>
    public RewardProduction() { }

    public RewardProduction(Data_Mission_achievementsInfo mission_reward_element)
    {
        type = Reward_PopupType.MISSION_PT;
        // Named arguments leave the other source fields null.
        SetRewardProduction(type, mission_reward_element: mission_reward_element);
    }

    public RewardProduction(UIMissionElement mission_element)
    {
        type = Reward_PopupType.MISSION_LIST;
        SetRewardProduction(type, mission_element: mission_element);
    }

    public RewardProduction(List<ItemCategory> item_ctg_list)
    {
        type = Reward_PopupType.SHOP;
        SetRewardProduction(type, item_ctg_list: item_ctg_list);
    }

    public RewardProduction(ItemCategory item_ctg)
    {
        type = Reward_PopupType.SEASON;
        SetRewardProduction(type, item_ctg: item_ctg);
    }

    public void SetRewardProduction(Reward_PopupType type, Data_Mission_achievementsInfo mission_reward_element = null, UIMissionElement mission_element = null,
        List<ItemCategory> item_ctg_list = null, ItemCategory item_ctg = null)
    {
        // Every source field is overwritten, so any field not passed is reset to null.
        this.type = type;
        this.mission_reward_element = mission_reward_element;
        this.mission_element = mission_element;
        this.item_ctg_list = item_ctg_list;
        this.item_ctg = item_ctg;

        switch (type)
        {
            case Reward_PopupType.MISSION_LIST:
                InstantiateRewardPrefab(type, mission_element: mission_element);
                break;
            case Reward_PopupType.MISSION_PT:
                InstantiateRewardPrefab(type, mission_reward_element);
                break;
            case Reward_PopupType.SHOP:
                InstantiateRewardPrefab(type, item_ctg_list: item_ctg_list);
                break;
            case Reward_PopupType.SEASON:
                InstantiateRewardPrefab(type, item_ctg: item_ctg);
                break;
        }
    }

    public void InstantiateRewardPrefab(Reward_PopupType type, Data_Mission_achievementsInfo mission_reward_element = null, UIMissionElement mission_element = null,
        List<ItemCategory> item_ctg_list = null, ItemCategory item_ctg = null)
    {
        // Spawning stops once the list holds two or more popups; the list is emptied when a popup
        // closes.
        if (remove_list.Count > 1)
            return;

        GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Production/" + "GetReward_popup"));
        prefab.transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform);
        prefab.transform.localPosition = Vector3.zero;
        // A zero sizeDelta makes the rect exactly the area its anchors define within the canvas.
        prefab.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        prefab.transform.localScale = Vector3.one;

        // Setup runs before the prefab is added to the list and before the list is handed over;
        // the popup reads the list only when it closes.
        prefab.GetComponent<GetReward_popup>().Setup(this);
        remove_list.Add(prefab);
        prefab.GetComponent<GetReward_popup>().receive_remove_list = remove_list;
    }
}
