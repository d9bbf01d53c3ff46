/*
 * Draws one milestone node on a points track: the needed points, a slider segment, reached or
 * unreached styling, the track's end caps and the claim state. SetMissionRewardElement uses the
 * neighbouring milestones' thresholds to place the slider range halfway between nodes. It uses the
 * player's current points to mark the node as reached, and the node's complete_lv among
 * missionCount nodes to cap the first and last ends. For the daily_pt and achieve_pt categories it
 * then checks the player's list of claimed slots and either grays out the reward group or
 * re-enables it with an animated border. Later steps override earlier ones, so a claimed node goes
 * back to the unreached background without glow even when the points suffice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionRewardElement : DynamicScrollViewItem
{
    [HideInInspector]
	public Data_Mission_achievementsInfo mission_achievementsInfo;

	[Header("MissionRewardElement")]
	public Transform mission_parent;
	public Image missionReward_BG;
    /// <summary>
    /// Index 0 is the unreached or claimed background and index 1 the reached one, so at least two
    /// sprites are needed.
    /// </summary>
    public Sprite[] s_missionRewrd_BG;
	public Image missionReward_BG_glow;
	public Image missionReward_icon;
	public Text missionReward_pt;
	public Slider missionReward_slider;
	public Image missionReward_topCircle;
    public Image missionReward_topCircleBorder;
    public Image missionReward_topBlackCircle;
    public Image missionReward_bottomBlackCircle;
    public MultiLanguageLabel missionReward_getReward;

    public Image top_bg;
    public Image bottom_bg;

    public RectTransform fillArea;

    public void SetMissionRewardElement(Data_Mission_achievementsInfo achievementsInfo, int pre_condCount, int after_condCount, int curGetPt, int missionCount)
	{
		mission_achievementsInfo = achievementsInfo;

		missionReward_icon.sprite = Resources.Load<Sprite>(achievementsInfo.res_icon);
		// e.g. cond_count 40 displays as 40 followed by "PT" in white rich text.
		missionReward_pt.text = achievementsInfo.cond_count + "<color=#FFFFFF>PT</color>";

        // The reward group is shown only when the player holds a monetary entry whose ctg equals
        // the milestone's cond_ctg. Each case also sets its own bottom offset for the fill area.
        var monetary = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(achievementsInfo.cond_ctg));
        if (monetary != null)
        {
            mission_parent.gameObject.SetActive(true);
            fillArea.offsetMin = new Vector2(fillArea.offsetMin.x, -72.685f);
        }
        else
        {
            mission_parent.gameObject.SetActive(false);
            fillArea.offsetMin = new Vector2(fillArea.offsetMin.x, -15f);
        }

		//슬라이더 설정=======
		missionReward_slider.maxValue = (achievementsInfo.cond_count + after_condCount) / 2;
		missionReward_slider.minValue = (achievementsInfo.cond_count + pre_condCount) / 2;
		// The slider clamps the value to its range, so points below min show an empty segment and
		// points above max a full one.
		missionReward_slider.value = curGetPt;

        // Reached as soon as current points equal or exceed the threshold, e.g. 40 points at
        // cond_count 40.
        if (achievementsInfo.cond_count <= curGetPt)
        {
            missionReward_topCircle.gameObject.SetActive(true);
            missionReward_topCircleBorder.gameObject.SetActive(true);
            missionReward_BG.sprite = s_missionRewrd_BG[1];
            missionReward_BG_glow.gameObject.SetActive(true);
        }
        else
        {
            missionReward_topCircle.gameObject.SetActive(false);
            missionReward_topCircleBorder.gameObject.SetActive(false);
            missionReward_BG.sprite = s_missionRewrd_BG[0];
            missionReward_BG_glow.gameObject.SetActive(false);
        }

        // The first node (complete_lv 0) gets the bottom cap. Its border animation is stopped and
        // its scale reset to one, so the border does not stay at whatever scale the animation last
        // set.
        if (achievementsInfo.complete_lv == 0)
        {
            missionReward_bottomBlackCircle.gameObject.SetActive(true);
            missionReward_topBlackCircle.gameObject.SetActive(false);
            bottom_bg.gameObject.SetActive(false);
            missionReward_topCircleBorder.GetComponent<Animation>().enabled = false;
            missionReward_topCircleBorder.transform.localScale = Vector3.one;
        }
        else
        {
            missionReward_bottomBlackCircle.gameObject.SetActive(false);
            bottom_bg.gameObject.SetActive(true);
        }
        // The last node gets the top cap and hides the bottom cap. With missionCount 1 the node is
        // both first and last, and this block wins.
        if (achievementsInfo.complete_lv == missionCount - 1)
        {
            missionReward_topBlackCircle.gameObject.SetActive(true);
            missionReward_bottomBlackCircle.gameObject.SetActive(false);
            top_bg.gameObject.SetActive(false);
        }
        else
        {
            missionReward_topBlackCircle.gameObject.SetActive(false);
            top_bg.gameObject.SetActive(true);
        }

        // Only these two categories change claim state. For any other cond_ctg, the materials,
        // buttons and animation keep what the steps above or a previous use of this item left.
        if (achievementsInfo.cond_ctg == "daily_pt")
        {
            if (GameInstance.instance.myInfo.my_daily_mission_complete_rewards.Contains(achievementsInfo.complete_slot_id))
            {
                // Only active objects under mission_parent are affected, and only Images and
                // UICustomButtons; Text keeps its material.
                Transform[] objs = mission_parent.GetComponentsInChildren<Transform>();
                foreach (Transform obj in objs)
                {
                    if (obj.GetComponent<Image>() != null)
                    {
                        obj.GetComponent<Image>().material = UILobby.instance.grayScale;
                    }
                    if (obj.GetComponent<UICustomButton>() != null)
                    {
                        obj.GetComponent<UICustomButton>().enabled = false;
                    }
                }
                missionReward_getReward.gameObject.SetActive(true);
                missionReward_BG.sprite = s_missionRewrd_BG[0];
                missionReward_BG_glow.gameObject.SetActive(false);
                // The border animation is stopped and its scale reset, so a claimed node does not
                // keep pulsing.
                missionReward_topCircleBorder.GetComponent<Animation>().enabled = false;
                missionReward_topCircleBorder.transform.localScale = Vector3.one;
            }
            else
            {
                Transform[] objs = mission_parent.GetComponentsInChildren<Transform>();
                foreach (Transform obj in objs)
                {
                    if (obj.GetComponent<Image>() != null)
                    {
                        obj.GetComponent<Image>().material = null;
                    }
                    if (obj.GetComponent<UICustomButton>() != null)
                    {
                        obj.GetComponent<UICustomButton>().enabled = true;
                    }
                }
                missionReward_getReward.gameObject.SetActive(false);
                // The border animation is enabled even for an unreached node, where the border
                // itself was hidden above.
                missionReward_topCircleBorder.GetComponent<Animation>().enabled = true;
            }
        }
        else if (achievementsInfo.cond_ctg == "achieve_pt")
        {
            // The same claimed or unclaimed handling as daily_pt, checked against the player's
            // main-mission claimed slot list.
            if (GameInstance.instance.myInfo.my_main_mission_complete_rewards.Contains(achievementsInfo.complete_slot_id))
            {
                Transform[] objs = mission_parent.GetComponentsInChildren<Transform>();
                foreach (Transform obj in objs)
                {
                    if (obj.GetComponent<Image>() != null)
                    {
                        obj.GetComponent<Image>().material = UILobby.instance.grayScale;
                    }
                    if (obj.GetComponent<UICustomButton>() != null)
                    {
                        obj.GetComponent<UICustomButton>().enabled = false;
                    }
                }
                missionReward_getReward.gameObject.SetActive(true);
                missionReward_BG.sprite = s_missionRewrd_BG[0];
                missionReward_BG_glow.gameObject.SetActive(false);
                missionReward_topCircleBorder.GetComponent<Animation>().enabled = false;
                missionReward_topCircleBorder.transform.localScale = Vector3.one;
            }
            else
            {
                Transform[] objs = mission_parent.GetComponentsInChildren<Transform>();
                foreach (Transform obj in objs)
                {
                    if (obj.GetComponent<Image>() != null)
                    {
                        obj.GetComponent<Image>().material = null;
                    }
                    if (obj.GetComponent<UICustomButton>() != null)
                    {
                        obj.GetComponent<UICustomButton>().enabled = true;
                    }
                }
                missionReward_getReward.gameObject.SetActive(false);
                missionReward_topCircleBorder.GetComponent<Animation>().enabled = true;
            }
        }
    }
}
