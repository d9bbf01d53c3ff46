using System;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;

public class UISectionCharUiParam : UiParam
{
	public Data_CharacterInfo ci;
	public CharacterInfo_Detail char_info;

	public string char_id = string.Empty;

	public UISectionCharUiParam(string char_id, Data_CharacterInfo ci, CharacterInfo_Detail char_info)
	{
		this.char_id = char_id;
		this.ci = ci;
		this.char_info = char_info;
	}
}

public class UISectionClubProfileManagement : UISectionBase
{
	private UI_SectionBgChang ui_sectionBgChange;

	private System.Collections.Generic.List<Network.Packet.ClubUserInfo> cur_profile_club_users;

	public DynamicScrollView club_user_ScrollView;

	// club_info
	[Header("club_info")]
	public Image club_icon;
	public Text club_level;
	public Slider club_exp_gauge;
	public Text club_exp;
	public Text club_nick;
	public Text club_master_nick;
	public Text club_member_count;
	public MultiLanguageLabel club_join_type;
	public Text club_memo;

	public Animation menu_sfx;
	public AnimationClip[] menu_anims;

	public override void OnCancelClick()
	{
		base.OnCancelClick();
	}

	protected override void OnInit()
	{
		base.OnInit();
	}
		

	protected override void OnDisableUI()
	{
		if (menu_sfx.clip == menu_anims[0])
		{
			menu_sfx.clip = menu_anims[1]; 
			menu_sfx.Play();
		}
	}

	protected override void OnEnableUI()
	{
		if (ui_sectionBgChange == null)
		{
			ui_sectionBgChange = GameObject.FindObjectOfType<UI_SectionBgChang>();
		}
		ui_sectionBgChange.ChangSectionBG (UiId.UISectionClubProfileManagement);

		if (GuideManager.Instance != null) {
			if (!GuideManager.Instance.isGuideComplete ()) {
				UI_top.instance.SettingHelp (false);
				UI_top.instance.SettingMonetaryButton (false);
			} else {
				UI_top.instance.SettingMonetaryButton (true);
			}
		}

		UI_top.instance.SettingProfileBtn (false);
		UI_top.instance.SettingTopLine (false);
		UI_top.instance.cur_club_tap = true;


		P_ClubProfile.Req p = new P_ClubProfile.Req ();
		p.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
		p.club_tag = UI_top.instance.click_club_tag;

		NetInterfaceApi.instance.ClubProfile (p, (Res) => {
			if (Res.result != ENET_ERRORCODE.EC_SUCCESS) {
				print ("#network# NetInterfaceApi.instance.ClubProfile:" + Res.result);
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE) {
					var popup2 = new Popup.OneButton () {
						Title = "UI_VersionUpdate ",
						Message = "Sys_popup_versionUpdate",
						Monetary = null,
						FirstBtn_Txt = "UI_Confirm"
					};
					popup2.Popup ((bool ok) => {
#if UNITY_ANDROID
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.idolgame");
#else
						Application.OpenURL ("https://itunes.apple.com/us/app/idol-game/id0000000000");
#endif
					});
					PopupManager.Instance.Push (popup2, true);
				} else {
					var popup = new Popup.ErrorCode () { Error_code = Res.result };
					popup.Popup ((bool ok2) => {
					});
					PopupManager.Instance.Push (popup, true);
				}
				return;
			}

			Network.Packet.ClubInfo profile_club = Res.profile_club;
			Data_Club_IconInfo club_Icon_info = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>((Data_Club_IconInfo x) => { return x.club_icon_id.Equals (profile_club.club_icon_id); });
			Data_Club_LevelInfo club_Level_info = DataManager.Instance.GetDataTableOnce<Data_Club_LevelInfo>((Data_Club_LevelInfo x) => { return x.current_level.Equals (profile_club.level); });
			cur_profile_club_users = Res.profile_club_users;

			club_icon.sprite = Resources.Load<Sprite> (club_Icon_info.icon_res);
			club_level.text = "Lv " + profile_club.level;
			club_exp_gauge.maxValue = club_Level_info.need_club_level_exp;
			club_exp_gauge.value = profile_club.exp;
			club_exp.text = profile_club.exp + " / " + club_Level_info.need_club_level_exp;
			club_nick.text = profile_club.club_nick;
			club_master_nick.text = profile_club.master_nick;
			club_member_count.text = profile_club.cur_member + " / " + profile_club.max_member;
			if (profile_club.join_type == "free") {
				club_join_type.SetText ("UI_JoinType_Free");
			} else if (profile_club.join_type == "accept") {
				club_join_type.SetText ("UI_JoinType_Accept");
			}
			club_memo.text = profile_club.memo;

			club_user_ScrollView.Init(cur_profile_club_users.Count, OnUpdateClubUserListEntry, OnClickClubUserListEntry, delegate () {}, 0);
		});
	}

	public void OnUpdateClubUserListEntry(GameObject target, int index)
	{
		UIClubProfileElement element = target.GetComponent<UIClubProfileElement>();
		element.SetClubProfileElement(cur_profile_club_users[index]);
	}

	public void OnClickClubUserListEntry(GameObject target, int index)
	{
		P_UserProfile.Req p = new P_UserProfile.Req ();
		p.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
		p.profile_user_seq = cur_profile_club_users [index].user_seq;

		NetInterfaceApi.instance.UserProfile (p, (Res) => {
			if (Res.result != ENET_ERRORCODE.EC_SUCCESS) {
				print ("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE) {
					var popup2 = new Popup.OneButton () {
						Title = "UI_VersionUpdate ",
						Message = "Sys_popup_versionUpdate",
						Monetary = null,
						FirstBtn_Txt = "UI_Confirm"
					};
					popup2.Popup ((bool ok) => {
#if UNITY_ANDROID
						Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.idolgame");
#else
						Application.OpenURL ("https://itunes.apple.com/us/app/idol-game/id0000000000");
#endif
					});
					PopupManager.Instance.Push (popup2, true);
				} else {
					var popup = new Popup.ErrorCode () { Error_code = Res.result };
					popup.Popup ((bool ok) => {
					});
					PopupManager.Instance.Push (popup, true);
				}
				return;
			}

			UI_top.instance.user_profile_info = Res.profile;
			UI_top.instance.friendReq = Res.friendReq;
			Close ();
			UIManager.instance.ActiveUi (UiId.UISectionUserProfileManagement);
		});
	}

	public void OnClickCharSection()
	{
		EffectScreenController.instance.StartFadeOut(.5f, () =>
		{
			NoResultClose ();
			UIManager.instance.ActiveUi(UiId.UISectionTeamManagement).SetResultCb<UISectionTeamUiResult>((UISectionTeamUiResult r) => {
				if (!string.IsNullOrEmpty(r.char_id)) {
					UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info));
				}
			});
		});
	}

	public void OnClickShopSection()
	{
		NoResultClose ();
		UIManager.instance.ActiveUi (UiId.UISectionShopManagement);
	}

	public void OnClickSocialSection()
	{
		NoResultClose ();
		UIManager.instance.ActiveUi (UiId.UISectionSocialManagement);
	}

	public void OnClickTimelineSection()
	{
	}

	public void OnClickPetSection()
	{
	}

	public void OnClickMenuBtn()
	{
		if(menu_sfx.clip == menu_anims[1])
		{
			menu_sfx.clip = menu_anims[0];
			menu_sfx.GetComponent<Animation>().Play();
		}
		else
		{
			menu_sfx.clip = menu_anims[1];
			menu_sfx.Play();
		}
	}

	public void OnClickLobbyBtn()
	{
		EffectScreenController.instance.StartFadeOut(.5f, () =>
		{
			NoResultClose();
			UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
		});
	}
}
