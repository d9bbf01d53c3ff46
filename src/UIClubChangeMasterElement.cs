/*
 * Fills one row of a club member list from a ClubUserInfo. It shows the badge for the member's
 * grade, then uses the member's tier as the key into the player level table to load the tier icon.
 * It also writes the level and nickname labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class UIClubChangeMasterElement : DynamicScrollViewItem {
	
	public Image			club_user_tier;
	public Text				club_user_level;
	public Text				club_user_nick;

	public GameObject		club_user_master;
	public GameObject		club_user_submaster;
	public GameObject		club_user_normal;
	public GameObject		club_user_select;

	protected override void Awake() {
		base.Awake(); 
	}

	public void SetClubChangMaster(ClubUserInfo my_club_user) {
		// Only these three grade strings are handled. Any other value leaves all three badges as
		// they already were, and club_user_select is not touched here.
		if(my_club_user.club_grade == "master") {
			club_user_master.SetActive(true);
			club_user_submaster.SetActive(false);
			club_user_normal.SetActive(false);
		} else if(my_club_user.club_grade == "submaster") {
			club_user_master.SetActive(false);
			club_user_submaster.SetActive(true);
			club_user_normal.SetActive(false);
		} else if(my_club_user.club_grade == "normal") {
			club_user_master.SetActive(false);
			club_user_submaster.SetActive(false);
			club_user_normal.SetActive(true);
		}

		// The tier doubles as the level key, so the tier icon and the "Lv" label both come from
		// my_club_user.tier.
		Data_Player_LevelInfo data_player_level = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(my_club_user.tier));

		club_user_tier.sprite = Resources.Load<Sprite>(data_player_level.icon_res);
		club_user_level.text = "Lv " + my_club_user.tier;
		club_user_nick.text = my_club_user .nickname;
	}



}
