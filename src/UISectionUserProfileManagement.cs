/*
 * Fills a profile screen, either the local player's or another user's, chosen by comparing the
 * user_seq of the profile held by UI_top with the local player's. OnEnableUI sets up the top bar
 * and background, then fills the nick, tier, stats, club and team slots. The local player's data
 * comes from GameInstance and the current deck. Another user's data comes from the UserProfileInfo
 * snapshot. The add-friend button is shown for other users, greyed and disabled unless
 * UI_top.friendReq allows a request, and it is greyed after a request succeeds. The other buttons
 * close this section and open other sections, some after a screen fade.
 */
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;

public class UISectionUserProfileManagement : UISectionBase
{
	/// <summary>
	/// Looked up in the scene with FindObjectOfType on the first enable, then reused.
	/// </summary>
	private UI_SectionBgChang ui_sectionBgChange;

	/// <summary>
	/// Copied from UI_top on every enable; its user_seq decides which fill method runs.
	/// </summary>
	private UserProfileInfo user_profile_info;

	[Header("user_profile_info")]
	public Text user_nick;

	public Text user_fan;

	public MultiLanguageLabel user_max_tier;

	public Text user_victory_count;

	public Text user_perfect_victory_count;

	public Text user_max_fan_count;

	public Text user_max_chain_victory_count;

	public Image user_cur_tier_icon;

	public Image user_max_tier_icon;

	public GameObject user_add_friends_btn;

	[Header("user_club_info")]
	public Text club_nick;

	public MultiLanguageLabel club_grade;

	public Image club_icon;

	public GameObject club_join_state;

	public MultiLanguageLabel club_not_join_state;

	[Header("user_char_info")]
	public Image[] user_main_team_img;

	public Image[] user_main_team_synastry;

	public Text[] user_main_team_level;

	public Animation menu_sfx;

	/// <summary>
	/// The current clip doubles as the menu toggle state: OnClickMenuBtn swaps between entries 0
	/// and 1, and OnDisableUI plays entry 1 when entry 0 was the last one set.
	/// </summary>
	public AnimationClip[] menu_anims;

	public override void OnCancelClick()
	{
		base.OnCancelClick();
	}

	protected override void OnInit()
	{
		base.OnInit();
	}

	protected override void OnEnableUI()
	{
		// Without a GuideManager the help and money buttons are left as they are. An unfinished
		// guide hides both, and a finished guide shows the money button.
		if (GuideManager.Instance != null)
		{
			if (!GuideManager.Instance.isGuideComplete())
			{
				UI_top.instance.SettingHelp(false);
				UI_top.instance.SettingMonetaryButton(false);
			}
			else
			{
				UI_top.instance.SettingMonetaryButton(true);
			}
		}
		if (this.ui_sectionBgChange == null)
		{
			this.ui_sectionBgChange = UnityEngine.Object.FindObjectOfType<UI_SectionBgChang>();
		}
		this.ui_sectionBgChange.ChangSectionBG(UiId.UISectionClubProfileManagement);
		UI_top.instance.SettingProfileBtn(false);
		UI_top.instance.SettingTopLine(false);
		UI_top.instance.cur_club_tap = true;
		// Runs last, after the top bar and background are set, so the fields show the current
		// profile each time the section is enabled.
		this.SettingUserProfileInfo();
	}

	protected override void OnDisableUI()
	{
		if (this.menu_sfx.clip == this.menu_anims[0])
		{
			this.menu_sfx.clip = this.menu_anims[1];
			this.menu_sfx.Play();
		}
	}

	private void SettingUserProfileInfo()
	{
		this.user_profile_info = UI_top.instance.user_profile_info;
		if (this.user_profile_info.user_seq.Equals(Singleton<GameInstance>.instance.myInfo.user_seq))
		{
			this.MyUserProfile();
		}
		else
		{
			this.OthersUserProfile();
		}
	}

	/// <summary>
	/// The tier objects created at the start of this method and OthersUserProfile are replaced by
	/// the table lookups before use.
	/// </summary>
	private void MyUserProfile()
	{
		Data_Player_LevelInfo data_Player_LevelInfo = new Data_Player_LevelInfo();
		this.user_add_friends_btn.SetActive(false);
		this.user_nick.text = Singleton<GameInstance>.instance.myInfo.nick;
		this.user_fan.text = Singleton<GameInstance>.instance.myInfo.exp.ToString();
		// The max tier is the row whose need_tier_exp is at least the best fan count. If no row
		// matches, the max-tier label and icon keep their previous values.
		data_Player_LevelInfo = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>((Data_Player_LevelInfo x) => x.need_tier_exp >= Singleton<GameInstance>.instance.myInfo.my_profile_stats.fan_max);
		if (data_Player_LevelInfo != null)
		{
			this.user_max_tier.SetText(data_Player_LevelInfo.name_code, new object[0]);
			this.user_max_tier_icon.sprite = Resources.Load<Sprite>(data_Player_LevelInfo.icon_res);
		}
		this.user_victory_count.text = Singleton<GameInstance>.instance.myInfo.my_profile_stats.pvp_win.ToString();
		this.user_perfect_victory_count.text = Singleton<GameInstance>.instance.myInfo.my_profile_stats.pvp_perfect_win.ToString();
		this.user_max_fan_count.text = Singleton<GameInstance>.instance.myInfo.my_profile_stats.fan_max.ToString();
		this.user_max_chain_victory_count.text = Singleton<GameInstance>.instance.myInfo.my_profile_stats.chain_victory_max.ToString();
		// The current tier icon comes from a second lookup that matches the player's level, not
		// from fan counts.
		data_Player_LevelInfo = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>((Data_Player_LevelInfo x) => x.current_level.Equals(Singleton<GameInstance>.instance.myInfo.level));
		if (data_Player_LevelInfo != null)
		{
			this.user_cur_tier_icon.sprite = Resources.Load<Sprite>(data_Player_LevelInfo.icon_res);
		}
		// An empty or null club nick means no club, so the not-joined label is shown in place of
		// the club block.
		if (string.IsNullOrEmpty(this.user_profile_info.club_summary.club_nick))
		{
			this.club_join_state.SetActive(false);
			this.club_not_join_state.gameObject.SetActive(true);
			this.club_not_join_state.SetText("UI_Clan_non_participant", new object[0]);
		}
		else
		{
			this.club_join_state.SetActive(true);
			this.club_not_join_state.gameObject.SetActive(false);
			this.club_nick.text = this.user_profile_info.club_summary.club_nick;
			// Grade strings map to localisation keys. Any other grade leaves club_grade showing
			// its previous text.
			if (this.user_profile_info.club_user_grade == "master")
			{
				this.club_grade.SetText("UI_Club_Leader", new object[0]);
			}
			else if (this.user_profile_info.club_user_grade == "submaster")
			{
				this.club_grade.SetText("UI_Club_Subleader", new object[0]);
			}
			else if (this.user_profile_info.club_user_grade == "normal")
			{
				this.club_grade.SetText("UI_Club_Member", new object[0]);
			}
			Data_Club_IconInfo data_Club_IconInfo = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>((Data_Club_IconInfo x) => x.club_icon_id.Equals(this.user_profile_info.club_summary.club_icon_id));
			if (data_Club_IconInfo != null)
			{
				this.club_icon.sprite = Resources.Load<Sprite>(data_Club_IconInfo.icon_res);
			}
		}
		Data_CharacterInfo char_info = new Data_CharacterInfo();
		// deck_num counts from 1, so the active deck is my_decks[deck_num - 1]. Only as many slots
		// as that deck has characters are refilled, and the rest keep their old sprites.
		for (int i = 0; i < Singleton<GameInstance>.instance.myInfo.my_decks[Singleton<GameInstance>.instance.myInfo.deck_num - 1].deck_characters.Count; i++)
		{
			char_info = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>((Data_CharacterInfo x) => x.char_id.Equals(Singleton<GameInstance>.instance.myInfo.my_decks[Singleton<GameInstance>.instance.myInfo.deck_num - 1].deck_characters[i].char_id));
			if (char_info != null)
			{
				// An element other than the three handled leaves that slot's element icon
				// unchanged.
				if (char_info.element == "scissor")
				{
					this.user_main_team_synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
				}
				else if (char_info.element == "paper")
				{
					this.user_main_team_synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
				}
				else if (char_info.element == "rock")
				{
					this.user_main_team_synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
				}
				this.user_main_team_img[i].sprite = Resources.Load<Sprite>(char_info.res_icon);
				// Each deck character has to be in my_characters; Find returns null otherwise, and
				// reading level would throw.
				this.user_main_team_level[i].text = "Lv " + Singleton<GameInstance>.instance.myInfo.my_characters.Find((Network.Packet.CharacterInfo_Summary x) => x.char_id.Equals(char_info.char_id)).level;
			}
		}
	}

	private void OthersUserProfile()
	{
		Data_Player_LevelInfo data_Player_LevelInfo = new Data_Player_LevelInfo();
		this.user_add_friends_btn.SetActive(true);
		Transform[] componentsInChildren = this.user_add_friends_btn.GetComponentsInChildren<Transform>();
		// friendReq decides whether the button looks and works live: clearing the materials
		// restores the default look, and the grayScale material with the button disabled blocks a
		// request.
		if (UI_top.instance.friendReq)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (componentsInChildren[i].GetComponent<Image>() != null)
				{
					componentsInChildren[i].GetComponent<Image>().material = null;
				}
				if (componentsInChildren[i].GetComponent<Text>() != null)
				{
					componentsInChildren[i].GetComponent<Text>().material = null;
				}
			}
			this.user_add_friends_btn.GetComponent<UICustomButton>().enabled = true;
		}
		else
		{
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				if (componentsInChildren[j].GetComponent<Image>() != null)
				{
					componentsInChildren[j].GetComponent<Image>().material = UILobby.instance.grayScale;
				}
				if (componentsInChildren[j].GetComponent<Text>() != null)
				{
					componentsInChildren[j].GetComponent<Text>().material = UILobby.instance.grayScale;
				}
			}
			this.user_add_friends_btn.GetComponent<UICustomButton>().enabled = false;
		}
		this.user_nick.text = this.user_profile_info.nick;
		this.user_fan.text = this.user_profile_info.exp.ToString();
		// Other users' max tier uses the same need_tier_exp rule, applied to the profile's own
		// fan_max.
		data_Player_LevelInfo = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>((Data_Player_LevelInfo x) => x.need_tier_exp >= this.user_profile_info.profile_stats.fan_max);
		if (data_Player_LevelInfo != null)
		{
			this.user_max_tier.SetText(data_Player_LevelInfo.name_code, new object[0]);
			this.user_max_tier_icon.sprite = Resources.Load<Sprite>(data_Player_LevelInfo.icon_res);
		}
		if (data_Player_LevelInfo != null)
		{
			this.user_cur_tier_icon.sprite = Resources.Load<Sprite>(data_Player_LevelInfo.icon_res);
		}
		this.user_victory_count.text = this.user_profile_info.profile_stats.pvp_win.ToString();
		this.user_perfect_victory_count.text = this.user_profile_info.profile_stats.pvp_perfect_win.ToString();
		this.user_max_fan_count.text = this.user_profile_info.profile_stats.fan_max.ToString();
		this.user_max_chain_victory_count.text = this.user_profile_info.profile_stats.chain_victory_max.ToString();
		if (string.IsNullOrEmpty(this.user_profile_info.club_summary.club_nick))
		{
			this.club_join_state.SetActive(false);
			this.club_not_join_state.gameObject.SetActive(true);
			this.club_not_join_state.SetText("UI_Clan_non_participant", new object[0]);
		}
		else
		{
			this.club_join_state.SetActive(true);
			this.club_not_join_state.gameObject.SetActive(false);
			this.club_nick.text = this.user_profile_info.club_summary.club_nick;
			if (this.user_profile_info.club_user_grade == "master")
			{
				this.club_grade.SetText("UI_Club_Leader", new object[0]);
			}
			else if (this.user_profile_info.club_user_grade == "submaster")
			{
				this.club_grade.SetText("UI_Club_Subleader", new object[0]);
			}
			else if (this.user_profile_info.club_user_grade == "normal")
			{
				this.club_grade.SetText("UI_Club_Member", new object[0]);
			}
			Data_Club_IconInfo data_Club_IconInfo = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>((Data_Club_IconInfo x) => x.club_icon_id.Equals(this.user_profile_info.club_summary.club_icon_id));
			if (data_Club_IconInfo != null)
			{
				this.club_icon.sprite = Resources.Load<Sprite>(data_Club_IconInfo.icon_res);
			}
		}
		Data_CharacterInfo char_info = new Data_CharacterInfo();
		// Slots come from the profile's equip_characters, whose entries also carry the level
		// shown.
		for (int k = 0; k < this.user_profile_info.equip_characters.Count; k++)
		{
			char_info = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>((Data_CharacterInfo x) => x.char_id.Equals(this.user_profile_info.equip_characters[k].char_id));
			if (char_info != null)
			{
				if (char_info.element == "scissor")
				{
					this.user_main_team_synastry[k].sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
				}
				else if (char_info.element == "paper")
				{
					this.user_main_team_synastry[k].sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
				}
				else if (char_info.element == "rock")
				{
					this.user_main_team_synastry[k].sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
				}
				this.user_main_team_img[k].sprite = Resources.Load<Sprite>(char_info.res_icon);
				this.user_main_team_level[k].text = "Lv " + this.user_profile_info.equip_characters[k].level;
			}
		}
	}

	public void OnClickAddFriendsBtn()
	{
		// Sends the local and target user_seq. The button state changes only in the callback,
		// after the server reply.
		NetInterfaceApi.instance.FriendRequest(new P_FriendRequest.Req
		{
			user_seq = Singleton<GameInstance>.instance.myInfo.user_seq,
			target_user_seq = this.user_profile_info.user_seq
		}, delegate(P_FriendRequest.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
			{
				print("#network# NetInterfaceApi.instance.FriendRequest:" + Res.result);
				// A version-upgrade error shows a one-button popup whose confirm opens the store
				// page. Every other error shows the generic error-code popup with an empty close
				// handler.
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton oneButton = new Popup.OneButton();
					oneButton.Title = "UI_VersionUpdate ";
					oneButton.Message = "Sys_popup_versionUpdate";
					oneButton.Monetary = null;
					oneButton.FirstBtn_Txt = "UI_Confirm";
					oneButton.Popup(delegate
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
					});
					PopupManager.Instance.Push(oneButton, true);
				}
				else
				{
					Popup.ErrorCode errorCode = new Popup.ErrorCode();
					errorCode.Error_code = Res.result;
					errorCode.Popup(delegate(bool ok_1)
					{
					});
					PopupManager.Instance.Push(errorCode, true);
				}
			}
			else
			{
				// On success the button gets the same grey, disabled state as when friendReq is
				// false, so a second request can't be sent from this view.
				Transform[] componentsInChildren = this.user_add_friends_btn.GetComponentsInChildren<Transform>();
				foreach (Transform transform in componentsInChildren)
				{
					if (transform.GetComponent<Image>() != null)
					{
						transform.GetComponent<Image>().material = UILobby.instance.grayScale;
					}
					if (transform.GetComponent<Text>() != null)
					{
						transform.GetComponent<Text>().material = UILobby.instance.grayScale;
					}
				}
				this.user_add_friends_btn.GetComponent<UICustomButton>().enabled = false;
			}
		});
	}

	public void OnClickCharSection()
	{
		// After a 0.5 s fade this section closes without a result and team management opens. If
		// that returns a char_id, character management opens for it with the returned data.
		EffectScreenController.instance.StartFadeOut(0.5f, () =>
		{
			NoResultClose();
			UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true, false).SetResultCb(delegate(UISectionTeamUiResult r)
			{
				if (!string.IsNullOrEmpty(r.char_id))
				{
					UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true, false);
				}
			});
		});
	}

	public void OnClickShopSection()
	{
		// Shop and social open at once, with no fade.
		NoResultClose();
		UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true, false);
	}

	public void OnClickSocialSection()
	{
		NoResultClose();
		UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true, false);
	}

	public void OnClickTimelineSection()
	{
	}

	public void OnClickPetSection()
	{
	}

	public void OnClickMenuBtn()
	{
		// Entry 1 as the current clip means the last action played entry 1, so this plays entry 0.
		// Any other clip, including one not in the array, switches to entry 1.
		if (this.menu_sfx.clip == this.menu_anims[1])
		{
			this.menu_sfx.clip = this.menu_anims[0];
			this.menu_sfx.GetComponent<Animation>().Play();
		}
		else
		{
			this.menu_sfx.clip = this.menu_anims[1];
			this.menu_sfx.Play();
		}
	}

	public void OnClickLobbyBtn()
	{
		// Same fade-then-switch pattern as the character button, returning to the main section.
		EffectScreenController.instance.StartFadeOut(0.5f, () =>
		{
			NoResultClose();
			UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true, false);
		});
	}
}
