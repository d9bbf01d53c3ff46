/*
 * Shows one live event in a list, with its title, icon, rewards, countdown and a frame color.
 * SetLiveElement records the event's end timestamp, looks up the event and its win-condition data
 * by id, and shows one reward slot for each non-empty reward item id. It colors the frame by
 * comparing the current deck's total power with the event's performance value. Update then counts
 * down to liveToDt every frame and sets event_check once no time remains.
 */
using Network.Packet;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILiveElement : DynamicScrollViewItem
{
	public rewardElement _rwdObject;
	[HideInInspector]public Data_LiveEventInfo _LiveInfo;
	[HideInInspector]public Data_LiveEvent_CondInfo _LiveCondInfo;

	/// <summary>
	/// True only after Update finds no positive time left, and reset to false while time remains.
	/// </summary>
	public bool event_check;

	[Header("LiveElement")]
	public MultiLanguageLabel title;
	public Image liveImg;
	public MultiLanguageLabel liveTime;
	public long liveToDt;
	public Transform reward_parent;
	public Image liveFrame;
	public Sprite liveFrameRed;
	public Sprite liveFrameGreen;
	public rewardElement[] rwdElement;

	[Header("Monetary")]
	public Sprite s_gold;
	public Sprite s_cash;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Update()
	{
		DateTime date = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);

		DateTime event_date = TimeUtil.TimestampToLocalDateTime(liveToDt);

		// Remaining time is end minus now, so it goes negative once the event is over.
		TimeSpan LimitTime =  event_date - date;

		if (liveTime != null && liveTime.gameObject.activeInHierarchy)
		{
			// Shows the two largest units. For example, 1 day 5 hours left formats "Time_day" with
			// 1, then "Time_hour" with 5, and joins the two texts.
			if (LimitTime.Days > 0)
			{
				event_check = false;
				liveTime.SetText("Time_day", LimitTime.Days);

				string day = liveTime.text;
				liveTime.SetText("Time_hour", LimitTime.Hours);

				string hour = liveTime.text;
				liveTime.text = day + hour;
			}
			else if (LimitTime.Hours > 0)
			{
				event_check = false;
				liveTime.SetText("Time_hour", LimitTime.Hours);

				string hour = liveTime.text;
				liveTime.SetText("Time_min", LimitTime.Minutes);

				string minute = liveTime.text;
				liveTime.text = hour + minute;
			}
			else if (LimitTime.Minutes > 0)
			{
				event_check = false;
				liveTime.SetText("Time_min", LimitTime.Minutes);

				string minute = liveTime.text;
				liveTime.SetText("Time_sec", LimitTime.Seconds);

				string second = liveTime.text;
				liveTime.text = minute + second;
			}
			else if (LimitTime.Seconds > 0)
			{
				event_check = false;
				liveTime.SetText("Time_sec", LimitTime.Seconds);

				string second = liveTime.text;
				liveTime.text = second;
			}
			else if(LimitTime.Seconds <= 0)
            {
				event_check = true;

				liveTime.SetText("UI_EventEnd");
			}
		}
	}

	public void SetLiveElement(LiveEvent _liveEvent)
	{
		liveToDt = _liveEvent.to_dt;
		_LiveInfo = DataManager.Instance.GetData<Data_LiveEventInfo>(_liveEvent.live_id);
		_LiveCondInfo = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>(_LiveInfo.win_cond_id);

		title.SetText(_LiveInfo.live_name);

		if (_LiveInfo.icon_res != null)
		{
			liveImg.sprite = Resources.Load<Sprite>(_LiveInfo.icon_res);
		}

		// Counts the non-empty reward ids. Slots below this count are built from rwd_1 to rwd_3 in
		// order, and every other slot is hidden.
		int rwdCount = 0;

		if (!string.IsNullOrEmpty(_LiveInfo.rwd_1_item_id))
			rwdCount++;
		if (!string.IsNullOrEmpty(_LiveInfo.rwd_2_item_id))
			rwdCount++;
		if (!string.IsNullOrEmpty(_LiveInfo.rwd_3_item_id))
			rwdCount++;

		for (int i = 0; i < rwdElement.Length; i++)
		{
			Reward rwd = null;

			if (i < rwdCount)
			{
				rwdElement[i].gameObject.SetActive(true);

				switch (i)
				{
					case 0:
						rwd = new Reward(_LiveInfo.rwd_1_ctg, _LiveInfo.rwd_1_parts, _LiveInfo.rwd_1_qty, _LiveInfo.rwd_1_item_id);
						rwdElement[i].Setup(rwd);
						break;
					case 1:
						rwd = new Reward(_LiveInfo.rwd_2_ctg, _LiveInfo.rwd_2_parts, _LiveInfo.rwd_2_qty, _LiveInfo.rwd_2_item_id);
						rwdElement[i].Setup(rwd);
						break;
					case 2:
						rwd = new Reward(_LiveInfo.rwd_3_ctg, _LiveInfo.rwd_3_parts, _LiveInfo.rwd_3_qty, _LiveInfo.rwd_3_item_id);
						rwdElement[i].Setup(rwd);
						break;
				}
			}
			else
			{
				rwdElement[i].gameObject.SetActive(false);
			}
		}

		Deck my_deck = Singleton<GameInstance>.instance.myInfo.my_decks.Find(x => x.deck_num.Equals(Singleton<GameInstance>.instance.myInfo.deck_num));
		// Only characters with a slot of 0 or more count toward deck power.
		List<DeckChar> char_list = my_deck.deck_characters.FindAll(x => x.slot >= 0);
		float[] char_pow = new float[3];
		float local_pow = 0;

		for (int group_num = 0; group_num < char_list.Count; group_num++)
		{
			// Characters with no detail data add nothing to the total.
			CharacterInfo_Detail _cid = GameUtil.SetMyCharacterDetail(char_list[group_num].char_id);

			if (_cid != null)
			{
				Stat char_stat;

				GameUtil.CalcCharacterStat(_cid, out char_stat);

				Stat equip_stat;

				GameUtil.CalcCharacterEquipStat(_cid, out equip_stat);

				Stat totle_stat = char_stat + equip_stat;

				// A character's power is attack + health + chance + accuracy, taken from its base
				// stats plus its equipment stats.
				char_pow[group_num] = totle_stat.attack + totle_stat.health + totle_stat.chance + totle_stat.accuracy;
				local_pow += char_pow[group_num];
			}
		}

		// For example, a total of 900 against a performance of 1000 gives the red frame, and 1000
		// or more gives green.
		if (local_pow < _LiveInfo.performance)
        {
			liveFrame.sprite = liveFrameRed;
		}
		else
        {
			liveFrame.sprite = liveFrameGreen;
        }
			
	}
}
