/*
 * Fills one daily-mission row from a Mission packet and the mission data table. It sets the title
 * with the target count, the "current / target" text and a slider, and shows a yellow background
 * once the target is met. Each call either grays out the row's images and disables its buttons, or
 * restores them all.
 */
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIMainDailyMissionElement : DynamicScrollViewItem
{
	[HideInInspector]public Data_MissionInfo _missionInfo;
	public MultiLanguageLabel mission_title;
	public Text mission_qty;

	public Slider mission_gage;

	public Image mission_yellowbg;

	public void SetMainDailyMissionElement(Mission _dailyMissionElement)
	{
		_missionInfo = DataManager.Instance.GetData<Data_MissionInfo>(_dailyMissionElement.mission_id);

		mission_title.SetText(_missionInfo.mission_name, _missionInfo.cond_count);

		// For example, 3 done of a target of 5 shows "3 / 5" and sets the slider to 3 of 5.
		mission_qty.text = _dailyMissionElement.cur_cond_count + " / " + _missionInfo.cond_count;

		mission_gage.maxValue = _missionInfo.cond_count;
		mission_gage.value = _dailyMissionElement.cur_cond_count;

		// Shown at or above the target, so progress past the target also counts as complete.
		if (_dailyMissionElement.cur_cond_count >= _missionInfo.cond_count)
		{
			mission_yellowbg.gameObject.SetActive(true);
		}
		else
		{
			mission_yellowbg.gameObject.SetActive(false);
		}

		// The row is grayed out and its buttons disabled only when the reward limit is reached and
		// no chain mission follows. Otherwise, everything is re-enabled.
		bool _rewardCapReached = _dailyMissionElement.cur_reward_count >= _missionInfo.max_completeTimes;
		{
			if (_rewardCapReached && string.IsNullOrEmpty(_missionInfo.chain))
			{
				// GetComponentsInChildren includes this object itself and, by default, only active
				// children. Inactive children keep their current look.
				Transform[] _childs = GetComponentsInChildren<Transform>();

				for (int child_type = 0; child_type < _childs.Length; child_type++)
				{
					if (_childs[child_type].GetComponent<Image>() != null)
					{
						_childs[child_type].GetComponent<Image>().material = UILobby.instance.grayScale;
					}

					if (_childs[child_type].GetComponent<Button>() != null)
					{
						_childs[child_type].GetComponent<Button>().enabled = false;
					}

					if (_childs[child_type].GetComponent<UICustomButton>() != null)
					{
						_childs[child_type].GetComponent<UICustomButton>().enabled = false;
					}
				}

			}
			else
			{
				// Restoring the material and enabling the buttons undoes the gray state if an
				// earlier call on this row applied it.
				Transform[] _childs = GetComponentsInChildren<Transform>();

				for (int child_type = 0; child_type < _childs.Length; child_type++)
				{
					if (_childs[child_type].GetComponent<Image>() != null)
					{
						_childs[child_type].GetComponent<Image>().material = null;
					}

					if (_childs[child_type].GetComponent<Button>() != null)
					{
						_childs[child_type].GetComponent<Button>().enabled = true;
					}

					if (_childs[child_type].GetComponent<UICustomButton>() != null)
					{
						_childs[child_type].GetComponent<UICustomButton>().enabled = true;
					}
				}

			}
		}
	}

}
