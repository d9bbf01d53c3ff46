/*
 * Fills and refreshes one list row that shows either a friend or an incoming friend request.
 * SetFriendsElement stores the FriendInfo, returns early for certain indices, then picks the
 * request layout or the friend layout from the row index and the received-request count. It then
 * fills the tier icon, fan count, nickname and user_seq from the player level table. Update runs
 * every frame and rewrites both presence labels from the friend stored by SetFriendsElement.
 */
using Network.Packet;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIFriendsElement : DynamicScrollViewItem
{
	private UISectionSocialManagement ui_social_mgr;
	/// <summary>
	/// Set by SetFriendsElement and read every frame by Update, so a row shows the presence of the
	/// last friend it was given.
	/// </summary>
	private FriendInfo cur_my_friends = null;

	public GameObject line_group;
	public MultiLanguageLabel line_text;

	public GameObject friends_info_group;
	[Header("friendsInfo")]
	public Image friends_tier;
	public Text friends_fan;
	public Text friends_nick;
	public MultiLanguageLabel my_friends_live;
	public MultiLanguageLabel req_friends_live;
	public UICustomButton friends_add_btn;
	public long friends_user_seq;

	[Header("active_group")]
	public GameObject when_friends_member;
	public GameObject when_apply_member;

	[Header("Edit")]
	public Transform common_group;
	public GameObject edit_check_btn;

	[Header("Sprite")]
	public Sprite red_sprite;
	public Sprite green_sprite;

	protected override void Awake()
	{
		base.Awake();

		// SetFriendsElement fetches this again if it is still null when the row is filled.
		ui_social_mgr = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
	}

	private void Update()
	{
		DateTime date = ClockManager.instance.serverTimeAsLocalDateTime;
		DateTime friends_date = TimeUtil.TimestampToLocalDateTime(cur_my_friends.alive_dt);

		// Elapsed time since the friend was last alive: server "now" minus alive_dt, both as local
		// time.
		TimeSpan LimitTime = date - friends_date;

		if (cur_my_friends.live)
		{
			my_friends_live.SetText("UI_Social_IsConnect");
			my_friends_live.text = "<color=#ffe745>" + my_friends_live.text + "</color>";

			req_friends_live.SetText("UI_Social_IsConnect");
			req_friends_live.text = "<color=#ffe745>" + req_friends_live.text + "</color>";
		}
		else
		{
			// Only the largest non-zero unit is shown. For example, 26 hours elapsed gives Days 1
			// and the day text; 3 hours 20 minutes gives Days 0 and Hours 3.
			if (LimitTime.Days > 0)
			{
				my_friends_live.SetText("UI_RemainTime_Day", LimitTime.Days);
				string str = my_friends_live.text;
				my_friends_live.text = "<color=#b5baff>" + str + "</color>";

				req_friends_live.SetText("UI_RemainTime_Day", LimitTime.Days);
				string temp1 = my_friends_live.text;
				req_friends_live.text = "<color=#b5baff>" + str + "</color>";
			}
			else if (LimitTime.Hours > 0)
			{
				my_friends_live.gameObject.SetActive(true);
				my_friends_live.SetText("UI_RemainTime_Hour", LimitTime.Hours);
				string str = my_friends_live.text;
				my_friends_live.text = "<color=#b5baff>" + str + "</color>";

				req_friends_live.gameObject.SetActive(true);
				req_friends_live.SetText("UI_RemainTime_Hour", LimitTime.Hours);
				string temp1 = req_friends_live.text;
				req_friends_live.text = "<color=#b5baff>" + str + "</color>";
			}
			else if (LimitTime.Minutes > 0)
			{
				my_friends_live.gameObject.SetActive(true);
				my_friends_live.SetText("UI_RemainTime_Min", LimitTime.Minutes);
				string str = my_friends_live.text;

				if (LimitTime.Minutes < 1)
				{
					my_friends_live.SetText("UI_RemainTime_Min", 1);
					str = my_friends_live.text;
				}

				my_friends_live.text = "<color=#b5baff>" + str + "</color>";

				req_friends_live.gameObject.SetActive(true);
				req_friends_live.SetText("UI_RemainTime_Min", LimitTime.Minutes);
				string temp1 = req_friends_live.text;

				if (LimitTime.Minutes < 1)
				{
					req_friends_live.SetText("UI_RemainTime_Min", 1);
					str = req_friends_live.text;
				}

				req_friends_live.text = "<color=#b5baff>" + temp1 + "</color>";
			}
			else
			{
				my_friends_live.gameObject.SetActive(true);
				my_friends_live.SetText("UI_RemainTime_Min", 1);
				string str = my_friends_live.text;
				my_friends_live.text = "<color=#b5baff>" + str + "</color>";

				req_friends_live.gameObject.SetActive(true);
				req_friends_live.SetText("UI_RemainTime_Min", 1);
				string temp1 = req_friends_live.text;
				req_friends_live.text = "<color=#b5baff>" + temp1 + "</color>";
			}
		}
	}

	public void SetFriendsElement(FriendInfo my_friend, int receive_friends_count, int index)
	{
		cur_my_friends = my_friend;

		if (ui_social_mgr == null)
		{
			ui_social_mgr = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
		}

		// Example with receive_friends_count 3: indices 0 and 3 return early, 1 and 2 get the
		// request layout, 4 and above the friend layout. With a count of 0 or 1, only index 0
		// returns and every other row gets the friend layout.
		if (receive_friends_count > 1)
		{
			// 내 친구, 요청 보낸 친구, 요청 받은 친구
			if ((index == 0) || (index == receive_friends_count))
			{
				return;
			}
		}
		else
		{
			// 내 친구, 요청 보낸 친구
			if (index == 0)
			{
				return;
			}
		}

		if (index < receive_friends_count)
		{
			when_apply_member.SetActive(true);
			when_friends_member.SetActive(false);

			// Request rows snap back to x 0 with no tween and never show the edit check button.
			common_group.localPosition = Vector3.zero;

			edit_check_btn.SetActive(false);

			// 친구 50명인 경우
			if (Singleton<GameInstance>.instance.mySocialInfo.my_friends.Count >= 50)
			{
				friends_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
				friends_add_btn.enabled = false;
			}
			// 이미 친구가 되어있는 경우
			else if(Singleton<GameInstance>.instance.mySocialInfo.my_friends.Find(x => x.user_seq.Equals(my_friend.user_seq)) != null)
            {
				friends_add_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
				friends_add_btn.enabled = false;
			}
			else
            {
				// Clearing the material and re-enabling the button undoes any grayscale an earlier
				// call set on this row.
				friends_add_btn.GetComponent<Image>().material = null;
				friends_add_btn.enabled = true;
			}
		}
		else if(index >= receive_friends_count)
		{
			when_apply_member.SetActive(false);
			when_friends_member.SetActive(true);

			// In edit mode the common group slides from its current x to 130 to make room for the
			// edit check button. Otherwise it slides back to 0. Each tween step writes only x and
			// keeps y at 0.
			if (ui_social_mgr.edit_click_check)
			{
				EANumberTween.Start(common_group.localPosition.x, 130, 0.3f, 0.3f).onUpdate = (e) =>
				{
					common_group.localPosition = new Vector2(e.number, 0);
				};

				edit_check_btn.SetActive(true);
			}
			else
			{
				EANumberTween.Start(common_group.localPosition.x, 0, 0.3f, 0.3f).onUpdate = (e) =>
				{
					common_group.localPosition = new Vector2(e.number, 0);
				};

				edit_check_btn.SetActive(false);
			}
		}

		// The level-table row is the one whose current_level equals the friend's tier. If none
		// matches, the method returns before the icon, fan, nickname and friends_user_seq are set,
		// so they keep whatever values they held before.
		Data_Player_LevelInfo level_data = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(my_friend.tier));

		if (level_data == null)
        {
			return;
        }

		friends_tier.sprite = Resources.Load<Sprite>(level_data.icon_res);
		friends_fan.text = my_friend.fan.ToString();
		friends_nick.text = my_friend.nickname;
		friends_user_seq = my_friend.user_seq;
    }
}
