using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Security.Cryptography;
using System.Text;
using System;
using Network;
using Network.Packet;
using Network.Protocols;
using EnumDic;
using System.Text.RegularExpressions;

/// <summary>
/// Section opened through UIManager as UiId.UISectionSocialManagement; Setup, Show, Close,
/// NoResultClose and the buttons array it uses throughout come from UISectionBase.
/// </summary>
public class UISectionSocialManagement : UISectionBase
{

	/// <summary>
	/// Found with FindObjectOfType the first time OnEnableUI runs and reused after that; OnEnableUI
	/// then switches the background to this section's entry.
	/// </summary>
	UI_SectionBgChang ui_sectionBgChange;

	/// <summary>
	/// Shop row whose shop_id is "create_club", reloaded on every OnEnableUI. OnClickClubCreate and
	/// OnClickClubCreateBtn read its currency, price and name_code, so they rely on OnEnableUI
	/// having run and on that row existing.
	/// </summary>
	Data_ShopInfo shop_data;
	/// <summary>
	/// Whole club icon table, reloaded on every OnEnableUI. The indexes kept in
	/// click_club_icon_index and club_edit_click_icon_num point into this array, and
	/// OnClickClubCreate takes element 0 as the default icon, so an empty table would throw there.
	/// </summary>
	Data_Club_IconInfo[] club_icon_data;
	/// <summary>
	/// True only when club_state is 2. It decides which tab buttons are shown: buttons 0 and 1
	/// (join, create) when false, buttons 4 and 5 (my club, members) when true; buttons 2 and 3 are
	/// shown either way.
	/// </summary>
	bool club_join_check;

	/// <summary>
	/// Index, in Setup order 0 to 5, of the tab whose callback last ran with State.Enable. The
	/// SocialInfo reply in OnInit uses it to return to the same tab, OnUpdate pages chat and sends
	/// keyboard text only while it is 4, and OnClickClubEditApplyBtn rebuilds the member list while
	/// it is 5.
	/// </summary>
	[HideInInspector]
	public int club_tab_num = 0;

	/// <summary>
	/// Label color of the selected tab and of the selected search sub-tab.
	/// </summary>
	Color _myYellow = new Color( 1f, 231 / 255.0f , 69 / 255.0f );

	/// <summary>
	/// Label color of unselected tabs and sub-tabs; its channels are 138, 137 and 221 out of 255, a
	/// blue violet despite the field name.
	/// </summary>
	Color _myWhite = new Color( 138 / 255.0f , 137 / 255.0f ,221 / 255.0f );

	/// <summary>
	/// Hidden in OnEnableUI and OnDisableUI and shown only at the end of a successful SocialInfo
	/// reply in OnInit, so the content stays hidden until the tab layout for the current club state
	/// has been chosen.
	/// </summary>
	public GameObject active_group;

	#region club_info

	/// <summary>
	/// Shown on the join and create tabs; my_club_info takes its place on the two own-club tabs and
	/// search_info on the search tab.
	/// </summary>
	[Header("club_info")]
	public GameObject default_club_info;

	public GameObject my_club_info;

	public GameObject search_info;

	public Image default_club_icon;

	#endregion

	#region club_profile

	[Header("club_profile")]
	public Image club_profile_icon;

	public Text club_profile_level;

	public Text club_profile_tag;

	public Text club_profile_club_nick;

	public Text club_profile_exp;

	public Slider club_profile_exp_gauge;

	public Text club_profile_master_nick;

	public Text club_profile_member;

	public MultiLanguageLabel club_profile_join_type;

	public Text club_profile_memo;

	/// <summary>
	/// Enabled with no material when possible_club_attend is true, and disabled with UILobby's
	/// grayscale material when it is false or after a successful attendance claim.
	/// </summary>
	public UICustomButton club_attend_btn;
	#region control_btn

	public GameObject club_edit_btn;
	public GameObject club_edit_apply_btn;
	/// <summary>
	/// Per-field edit buttons of the profile; SettingClubProfile hides them all and
	/// OnClickClubEditBtn shows them all, so they are visible only while profile edit mode is on.
	/// </summary>
	public GameObject[] club_info_edit_btns;

	public InputField club_edit_nick_inputField;

	public InputField club_edit_memo_inputField;

	/// <summary>
	/// Of club_withdraw, club_dismatle and club_madate_club_master the setters in this class show
	/// at most one: withdraw for a non-master, dismantle for a master who is the only member,
	/// hand-over for a master with other members.
	/// </summary>
	public GameObject club_withdraw;
	public GameObject club_dismatle;

	#endregion

	#endregion

	#region club_tab_group

	[Header("club_tab_group")]
	public GameObject club_join_group;

	public GameObject club_create_group;

	public GameObject club_friends_group;

	public GameObject club_search_group;

	public GameObject club_my_group;

	public GameObject club_my_member_group;

	#endregion

	#region club_join_info

	/// <summary>
	/// Rows of this view are bound from club_list by OnUpdateClubJoinListEntry.
	/// </summary>
	[Header("club_join_info")]
	public DynamicScrollView club_join_scroll_view;

	/// <summary>
	/// Clubs from the latest ClubList reply; the join tab (search false) and the club sub-tab of
	/// search (search true) both overwrite it, and club search rows read it while search_club_check
	/// is 0.
	/// </summary>
	List<ClubInfo> club_list = new List<ClubInfo>();

	#endregion

	#region club_create_info

	[Header("club_create_info")]
	public Text club_create_name;

	public Image club_create_icon;

	/// <summary>
	/// Join type label of the create form; OnClickClubCreate sets it to Free and
	/// OnClickChangeJoinType flips it.
	/// </summary>
	public MultiLanguageLabel club_join_type;

	public Text club_create_price;

	public Image club_create_price_currency_icon;

	public Text club_memo;

	/// <summary>
	/// Pending join type, one of "default", "free" or "accept", shared by the create form and
	/// profile edit. "default" means the toggle was never tapped: profile edit then keeps the
	/// club's current type and club creation sends "free".
	/// </summary>
	string change_join_type = "default";

	/// <summary>
	/// Icon picker shared by club creation and profile edit; isCreateClub decides where the chosen
	/// icon goes when OK is pressed.
	/// </summary>
	public GameObject club_icon_popup;

	public DynamicScrollView club_icon_scroll_view;

	/// <summary>
	/// Row last highlighted in the icon picker, kept so the next click can switch that highlight
	/// off.
	/// </summary>
	UIClubIconElement pre_club_icon_element;

	/// <summary>
	/// Index into club_icon_data picked in the open icon picker, -1 when nothing is picked; both OK
	/// and Cancel reset it to -1.
	/// </summary>
	int click_club_icon_index = -1;

	/// <summary>
	/// Icon id that OnClickClubCreateBtn sends with CreateClub; OnClickClubCreate sets it to the
	/// first icon's id and the picker's OK replaces it.
	/// </summary>
	string club_create_icon_id;

	/// <summary>
	/// Icon index chosen during profile edit, -1 meaning keep the club's current icon;
	/// OnClickClubEditBtn resets it and OnOkChangeClubIconPopup sets it.
	/// </summary>
	int club_edit_click_icon_num = -1;

	#endregion

	#region input_field

	/// <summary>
	/// Club name field of the create form; OnInit attaches TextChanged so every edit of it is
	/// filtered.
	/// </summary>
	public InputField club_create_inputField;

	public MultiLanguageLabel club_name_placeholder;

	public MultiLanguageLabel club_memo_placeholder;

	#endregion

	#region friends_info

	/// <summary>
	/// Rows of friends_scroll_view are bound from myFriends by OnUpdateFriendsListEntry.
	/// </summary>
	[Header("friends_info")]
	public DynamicScrollView friends_scroll_view;

	/// <summary>
	/// Content transform of the friends list; its localPosition is saved before each rebuild and
	/// put back afterwards, so the list keeps its scroll offset.
	/// </summary>
	public Transform grid;

	/// <summary>
	/// Knob of the friends edit toggle; it is moved between the off and on positions and given the
	/// matching circle sprite.
	/// </summary>
	public Image social_edit_friends_select;

	public Transform social_edit_friends_off_position;

	public Transform social_edit_friends_on_position;

	public Sprite social_edit_off_circle;

	public Sprite social_edit_on_circle;

	/// <summary>
	/// edit_btn shows green_sprite while friends edit mode is off and red_sprite while it is on.
	/// </summary>
	[Header("edit")]
	public Image edit_btn;

	/// <summary>
	/// True while friends edit mode lets rows be ticked for deletion; every tab handler except
	/// OnClickFriends resets it to false along with the toggle look and save_remove_friends.
	/// </summary>
	[HideInInspector]
	public bool edit_click_check = false;

	/// <summary>
	/// Flattened friends list the scroll view indexes: a blank FriendInfo header row, then
	/// res_friends, then another blank header, then my_friends, each block and its header present
	/// only when non-empty. With 2 requests and 3 friends it is [header, r1, r2, header, f1, f2,
	/// f3], 7 rows, and the friends header sits at index 3, which is res_friends.Count + 1.
	/// </summary>
	List<FriendInfo> myFriends = new List<FriendInfo>();

	/// <summary>
	/// Rows ticked for deletion in edit mode, held as UIFriendsElement objects; their
	/// friends_user_seq values are read only when the deletion is confirmed.
	/// </summary>
	List<UIFriendsElement> save_remove_friends = new List<UIFriendsElement>();

	#endregion

	#region club_search_info

	/// <summary>
	/// Rows of the club list are bound from club_list or search_club according to
	/// search_club_check; the user list below reads reccomand_friends_list or search_friend
	/// according to search_user_check.
	/// </summary>
	[Header("club_search_info")]
	//ClubList
	public DynamicScrollView club_search_scroll_view;

	//RecommendFriendList
	public DynamicScrollView user_search_scroll_view;

	/// <summary>
	/// Content of the user list; OnClickUserSearchListEntry puts its position back after a friend
	/// request rebuilds the list.
	/// </summary>
	public Transform user_search_grid;

	public GameObject user_search_tab;

	public GameObject club_search_tab;


	/// <summary>
	/// Text that OnClickSearchbtn reads as the search term.
	/// </summary>
	public Text clubOruser_nick;

	/// <summary>
	/// True while the user sub-tab is shown and false on the club sub-tab; OnClickSearchbtn sends
	/// SearchFriend or SearchClub accordingly.
	/// </summary>
	bool clubOruser_check = false;

	/// <summary>
	/// Search input, emptied after each successful search.
	/// </summary>
	public InputField frinedOrclub_search_inputfield;

	public MultiLanguageLabel search_placeholder;

	#endregion

	#region club_member_info

	[Header("club_member_info")]
	public DynamicScrollView club_member_scroll_view;

	/// <summary>
	/// Its localPosition is saved when a grade change or kick is confirmed and restored after the
	/// member list is rebuilt.
	/// </summary>
	public Transform club_member_scroll_view_grid;

	/// <summary>
	/// Join requests behind one blank header row, filled only for accept clubs. Its Count, header
	/// included, is the index of the members header in club_user_base_info.
	/// </summary>
	List<ClubJoinReqInfo> club_join_req_user_info = new List<ClubJoinReqInfo>();
	List<ClubUserInfo> club_user_info = new List<ClubUserInfo>();
	/// <summary>
	/// Combined rows of the member view: the join-request block, then a blank header, then
	/// my_club_users. For an accept club with 2 requests and 5 members it is [header, q1, q2,
	/// header, m1 to m5], 9 rows, with the members header at index 3.
	/// </summary>
	List<ClubUserBase> club_user_base_info = new List<ClubUserBase>();

	#region ChangeMaster
	public DynamicScrollView club_change_master_scroll_view;

	/// <summary>
	/// Hand-over button, shown only to a master who has other members.
	/// </summary>
	public GameObject club_madate_club_master;
	public GameObject club_change_master_popup;
	#endregion

	#endregion

	#region club_chat

	/// <summary>
	/// The chat view is rebuilt from the height of club_chat_grid each time the chat data is
	/// reloaded or paged.
	/// </summary>
	[Header("club_chat")]
	public ChatScrollView club_chat_scroll_view;

	/// <summary>
	/// Chat content; OnUpdate treats a release while its localPosition.y is at or below 180 as a
	/// request for the next page.
	/// </summary>
	public Transform club_chat_grid;

	/// <summary>
	/// False while a page request from UpdateClubChat is in flight, so releases during that time
	/// send no second request; it turns true again only when the reply succeeds.
	/// </summary>
	bool chat_check = true;

	#endregion

	#region Sprite

	[Header("Sprite")]
	public Sprite team_btn_blue;

	public Sprite team_btn_yellow;

	public Sprite team_btn_tap1;

	public Sprite team_btn_tap2;

	/// <summary>
	/// red_sprite and green_sprite are the on and off looks of the friends edit button.
	/// </summary>
	public Sprite red_sprite;

	public Sprite green_sprite;

	#endregion

	#region Font

	/// <summary>
	/// notosans_black marks the selected search sub-tab label and notosans_medium the other one.
	/// </summary>
	[Header("Font")]
	public Font notosans_black;

	public Font notosans_medium;

	#endregion
	//Recommend

	int search_user_check = -1;

	/// <summary>
	/// Recommended users from RecommendFriendList; user rows read it while search_user_check is 0
	/// and search_friend while it is 1.
	/// </summary>
	List<SearchFriendInfo> reccomand_friends_list = new List<SearchFriendInfo>();

	/// <summary>
	/// Which list club search rows read: -1 before any load, 0 for club_list, 1 for search_club;
	/// the row callbacks ignore any other value.
	/// </summary>
	int search_club_check = -1;

	/// <summary>
	/// chat_data.Count at the moment the last page request was sent; OnUpdate sends another only
	/// once the count differs from it.
	/// </summary>
	int chat_data_index = 0;

	/// <summary>
	/// user_seq values that got a friend request during this visit to the user sub-tab; it is
	/// passed to every user row and cleared by UserTabOfClubSearch.
	/// </summary>
	List<long> apply_user_seq = new List<long>();

	/// <summary>
	/// Clubs returned by the last SearchClub reply.
	/// </summary>
	List<ClubInfo> search_club = new List<ClubInfo>();

	/// <summary>
	/// Users returned by the last SearchFriend reply.
	/// </summary>
	List<SearchFriendInfo> search_friend = new List<SearchFriendInfo>();

	/// <summary>
	/// Marker that OnUpdateFriendsListEntry moves beside the friends header row.
	/// </summary>
	public GameObject edit_img;

	#region ChangeMaster
	/// <summary>
	/// Position of the chosen candidate in the non-master member list used by the hand-over popup,
	/// -1 for none.
	/// </summary>
	int save_index = -1;
	/// <summary>
	/// Row currently holding the hand-over highlight, kept so the highlight can be cleared.
	/// </summary>
	UIClubChangeMasterElement save_element;
	#endregion
	#region Notify
	/// <summary>
	/// notify_anim's RectTransform is placed and sized for the expanded or folded notice, and its
	/// Animation plays the "club_notify" clip that folds and unfolds it.
	/// </summary>
	[Header("Notify")]
	public Sfx notify_anim;
	/// <summary>
	/// Popup for writing a new club notice.
	/// </summary>
	public GameObject notify_popup;
	public Text notify_popup_text;
	public InputField notify_popup_inputField;

	/// <summary>
	/// Shows the club notice; its visibility follows the PlayerPrefs key "never".
	/// </summary>
	public GameObject notify_group;
	public Text notify_text;
	/// <summary>
	/// Button for writing a notice, shown to master and submaster only.
	/// </summary>
	public GameObject notify_obj;
	/// <summary>
	/// Animation of notify_anim, fetched again before each fold or unfold.
	/// </summary>
	Animation temp;
	#endregion

	/// <summary>
	/// Menu animation whose current clip records the menu state: OnClickMenuBtn swaps it between
	/// menu_anims[0] and menu_anims[1] and plays the new clip.
	/// </summary>
	public Animation menu_sfx;
	public AnimationClip[] menu_anims;

	/// <summary>
	/// Touch keyboard opened by OnClickChatBtn; OnUpdate polls it on the my club tab and sets it to
	/// null once its text has been sent.
	/// </summary>
	private TouchScreenKeyboard keyboard = null ;

	/// <summary>
	/// SettingMyChat enables this button and removes any material from it.
	/// </summary>
	public UICustomButton chat_btn;
	public InputField chat_inputField;

	/// <summary>
	/// Run on every edit of a club name or memo field. It removes the characters listed in the
	/// pattern from the text, except Z.
	/// </summary>
	void TextChanged(InputField input_field)
	{
		// The character class holds the ranges ",-." and "Z-^", so besides the listed symbols it
		// also matches comma, hyphen, period, Z, [, \, ] and ^. When a Z is present the evaluator
		// keeps each Z match and drops the rest; otherwise every match is dropped. Example:
		// "Ab-Z!" becomes "AbZ".
		if (Regex.IsMatch(input_field.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]"))
		{
			if (Regex.IsMatch(input_field.text, @"[Z]"))
			{
				input_field.text = Regex.Replace(input_field.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]", m => m.Value == "Z" ? m.Value : string.Empty);
			}
			else
			{
				input_field.text = Regex.Replace(input_field.text, @"[~!@\#$%^&*\()\=+|\\/:;?""<>',-./_`{}Z-^]", string.Empty);
			}
		}
	}

	/// <summary>
	/// Hooks the name filter, registers the six tabs, hides every tab button and then asks the
	/// server which club state the user is in before any tab is shown.
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
		// Filters the create form's name on every change; the profile's nick and memo fields get
		// the same filter only when profile edit opens them.
		club_create_inputField.onValueChanged.AddListener(delegate (string a)
		{
			TextChanged(club_create_inputField);
		});

		Clear();

		// Gives every tab button the unselected look before any tab is chosen.
		ArrayUtil.ForEach(this.buttons, delegate (TabInfo s)
		{
			s.button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
			s.button.GetComponentInChildren<CustomOutline>().enabled = false;
			s.button.GetComponent<Image>().sprite = team_btn_blue;
		});

		// Tabs are registered in order 0 to 5, and that order must match the buttons[n] each
		// callback styles, the club_tab_num it stores and the indexes passed to Show elsewhere.
		int i = 0;

		// Each callback, on State.Enable, gives its button the selected look, stores its index in
		// club_tab_num and opens its tab; in any other state it restores the unselected look.
		Setup(i++, "ClubJoin", UISectionBase.State.Enable, delegate (UISectionBase.State state)
		{
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[0].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 0;
				OnClickClubJoin();
			}
			else
			{
				this.buttons[0].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[0].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[0].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		Setup(i++, "ClubCreate", UISectionBase.State.Enable, delegate (UISectionBase.State state)
		{
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[1].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 1;
				OnClickClubCreate();
			}
			else
			{
				this.buttons[1].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[1].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[1].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		Setup(i++, "Friends", UISectionBase.State.Enable, delegate (UISectionBase.State state)
		{
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[2].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 2;
				OnClickFriends();
			}
			else
			{
				this.buttons[2].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[2].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[2].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		Setup(i++, "Search", UISectionBase.State.Enable, delegate (UISectionBase.State state) {
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[3].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 3;
				OnClickSearch();
			}
			else
			{
				this.buttons[3].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[3].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[3].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		Setup(i++, "MyClub", UISectionBase.State.Enable, delegate (UISectionBase.State state) {
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[4].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 4;
				OnClickMyClub();
			}
			else
			{
				this.buttons[4].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[4].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[4].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		Setup(i++, "MyClubMember", UISectionBase.State.Enable, delegate (UISectionBase.State state) {
			bool b = (state == UISectionBase.State.Enable);
			if (b)
			{
				this.buttons[5].button.GetComponentInChildren<MultiLanguageLabel>().color = _myYellow;
				this.buttons[5].button.GetComponentInChildren<CustomOutline>().enabled = true;
				this.buttons[5].button.GetComponent<Image>().sprite = team_btn_yellow;
				club_tab_num = 5;
				OnClickMyClubMember();
			}
			else
			{
				this.buttons[5].button.GetComponentInChildren<MultiLanguageLabel>().color = _myWhite;
				this.buttons[5].button.GetComponentInChildren<CustomOutline>().enabled = false;
				this.buttons[5].button.GetComponent<Image>().sprite = team_btn_blue;
			}
		});
		// All tab buttons stay hidden until the SocialInfo reply decides which four to show.
		ArrayUtil.ForEach(this.buttons, delegate (TabInfo s)
		{
			s.button.gameObject.SetActive(false);
		});

		// The success branch reads club_state from GameInstance.instance.mySocialInfo, not from
		// the reply object.
		P_SocialInfo.Req Req = new P_SocialInfo.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;

		NetInterfaceApi.instance.SocialInfo(Req, delegate (P_SocialInfo.ResCallback Res)
		{
			// Any result other than ENUM_ERR_CODE is handled as an error, here and in every other
			// reply of this class.
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.SocialInfo:" + Res.result);

				// EC_NEED_UPGRADE gets an update popup whose confirm opens the store page; any
				// other code gets a plain ErrorCode popup with an empty callback.
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				// club_state 0 and 1 both count as not joined and 2 as joined; any other value
				// leaves club_join_check as it was.
				if (GameInstance.instance.mySocialInfo.club_state == 0)
				{ // default
					club_join_check = false;
				}
				else if (GameInstance.instance.mySocialInfo.club_state == 1)
				{ // pedding
					club_join_check = false;
				}
				else if (GameInstance.instance.mySocialInfo.club_state == 2)
				{ // join
					club_join_check = true;
				}

				buttons[0].button.gameObject.SetActive(!club_join_check);
				buttons[1].button.gameObject.SetActive(!club_join_check);
				buttons[2].button.gameObject.SetActive(true);
				buttons[3].button.gameObject.SetActive(true);
				buttons[4].button.gameObject.SetActive(club_join_check);
				buttons[5].button.gameObject.SetActive(club_join_check);

				// cur_club_tap set means the section is being reopened and should return to
				// club_tab_num. It is cleared here except for tab 3, where it stays true so
				// OnClickSearch can restore the sub-tab from UI_top.instance.userOrclub. Not
				// joined, tabs 4 and 5 have hidden buttons, so a club_tab_num of 4 falls back to
				// Show(0) while 2 reopens Friends.
				if (!club_join_check)
				{
					if (UI_top.instance.cur_club_tap)
					{
						UI_top.instance.cur_club_tap = false;
						if (club_tab_num == 3)
						{
							UI_top.instance.cur_club_tap = true;
						}
						if (club_tab_num == 4 || club_tab_num == 5)
						{
							Show(0);
						}
						else
						{
							Show(club_tab_num);
						}

					}
					else
					{
						Show(0);
					}
				}
				else
				{
					// Joined and reopening: tabs 2, 4 and 5 get the profile redrawn before Show,
					// tabs 0, 1 and 3 are shown without it. On a fresh open the my club tab 4 is
					// shown.
					if (UI_top.instance.cur_club_tap)
					{
						UI_top.instance.cur_club_tap = false;
						if (club_tab_num == 3)
						{
							UI_top.instance.cur_club_tap = true;
						}
						else if (club_tab_num == 0 || club_tab_num == 1)
						{
						}
						else
						{
							SettingClubProfile();
						}
						Show(club_tab_num);
					}
					else
					{
						Show(4);
						SettingClubProfile();
					}
				}
				active_group.SetActive(true);
			}
		});
	}

	/// <summary>
	/// Prepares the shared UI each time the section is enabled: top bar buttons, hidden content,
	/// background, and the shop and icon tables the tab handlers read.
	/// </summary>
	protected override void OnEnableUI()
	{
		// While the guide is unfinished the help and currency buttons are hidden; after it the
		// currency buttons are shown. With no GuideManager instance neither is touched.
		if( GuideManager.Instance != null )
		{
			if( GuideManager.Instance.isGuideComplete() == false )
			{
				UI_top.instance.SettingHelp(false);
				UI_top.instance.SettingMonetaryButton(false);
			}
			else
			{
				UI_top.instance.SettingMonetaryButton(true);
			}
		}

		active_group.SetActive(false);
		LobbyManager.instance.SetDisActiveCharacters();
		if (ui_sectionBgChange == null)
		{
			ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
		}
		ui_sectionBgChange.ChangSectionBG(UiId.UISectionSocialManagement);

		// Reloaded on every enable, so the tab handlers that run after this see current table
		// contents.
		shop_data = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id.Equals("create_club"));
		club_icon_data = DataManager.Instance.GetDataTable<Data_Club_IconInfo>();

		UI_top.instance.SettingProfileBtn(false);
		UI_top.instance.SettingTopLine(false);
	}

	/// <summary>
	/// Clearing cur_club_tap after the base cancel makes the next SocialInfo reply in OnInit choose
	/// the default tab instead of restoring club_tab_num.
	/// </summary>
	public override void OnCancelClick()
	{
		base.OnCancelClick();
		UI_top.instance.cur_club_tap = false;
	}

	protected override void OnDisableUI()
	{
		active_group.SetActive(false);
		// Clip [0] still set on menu_sfx means the last menu toggle played it; playing clip [1] on
		// disable leaves the menu in the state OnClickMenuBtn's other branch produces.
		if (this.menu_sfx.clip == this.menu_anims[0])
		{
			this.menu_sfx.clip = this.menu_anims[1];
			this.menu_sfx.Play();
		}
	}

	/// <summary>
	/// Does work only while club_state is 2: chat paging on the my club tab and sending the text
	/// typed on the touch keyboard.
	/// </summary>
	protected override void OnUpdate()
	{
		if (GameInstance.instance.mySocialInfo.club_state == 2)
		{
			#region Update ClubChat
			// A page request needs all of: the my club tab, a left mouse release this frame, the
			// chat grid at or below y 180, no request in flight, and chat_data.Count different
			// from chat_data_index. Example: a request was sent when the count was 20; while the
			// count stays 20 no further request is made.
			if (club_tab_num == 4 && Input.GetMouseButtonUp(0))
			{
				if (club_chat_grid.localPosition.y <= 180f)
				{
					if (chat_check)
					{
						if (GameInstance.instance.mySocialInfo.chat_data.Count.Equals(chat_data_index))
						{
						}
						else
						{
							chat_check = false;
							UpdateClubChat();
						}
					}
				}
			}
			#endregion
			
			// Polled every frame while the keyboard exists; Done sends its text as club chat,
			// Canceled only deactivates it.
			if( club_tab_num == 4 && null != keyboard )
			{
       			if( keyboard.status == TouchScreenKeyboard.Status.Done )
				{
         			keyboard.active = false;

					// Empty keyboard text sends nothing.
					if( !string.IsNullOrEmpty( keyboard.text ) )
					{
						P_ClubChat.Req Req = new P_ClubChat.Req();
						Req.chat_content = keyboard.text;
						Req.club_tag = GameInstance.instance.mySocialInfo.my_club.club_tag;
						Req.user_seq = GameInstance.instance.myInfo.user_seq;

						// keyboard is nulled before the request goes out, so the next frame cannot
						// send the same text a second time.
						keyboard = null;

						NetInterfaceApi.instance.ClubChat(Req, delegate ( P_ClubChat.ResCallback Res )
						{
							if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
							{
								print("#network# NetInterfaceApi.instance.ClubChat:" + Res.result);

								if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
								{
									Popup.OneButton one_popup = new Popup.OneButton();
									one_popup.Title = "UI_VersionUpdate ";
									one_popup.Message = "Sys_popup_versionUpdate";
									one_popup.Monetary = null;
									one_popup.FirstBtn_Txt = "UI_Confirm";
									one_popup.Popup((ok1) =>
									{
										Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
									});
									PopupManager.Instance.Push(one_popup, true);
								}
								else {
									Popup.ErrorCode error = new Popup.ErrorCode();
									error.Error_code = Res.result;
									error.Popup((ok) =>
									{
									});
									PopupManager.Instance.Push(error, true);
								}
							}
							else
							{
								int start_count = 0;

								if (GameInstance.instance.mySocialInfo.chat_data.Count >= 4)
								{
									start_count = GameInstance.instance.mySocialInfo.chat_data.Count - 4;
								}

								// The chat view is rebuilt from the grid's height; the second
								// argument is false here, in SettingChat and in
								// RefreshChatFromKeepAlive, and true only after a page load in
								// UpdateClubChat.
								club_chat_scroll_view.Init( RectTransformEx.getSize( club_chat_grid.GetComponent<RectTransform>() ).y , false );
							}
						});
					}
				}
				else if( keyboard.status == TouchScreenKeyboard.Status.Canceled )
				{
         			keyboard.active = false ;
				}
			}
		}
	}

	/// <summary>
	/// Asks for the messages after those already held: start_idx is chat_data.Count, and the same
	/// count goes into chat_data_index so OnUpdate won't ask again until it changes. The reply
	/// object isn't read; on success the view is rebuilt from chat_data as it stands and chat_check
	/// reopens paging.
	/// </summary>
	void UpdateClubChat()
	{
		chat_data_index = GameInstance.instance.mySocialInfo.chat_data.Count;

		P_ChatList.Req Req = new P_ChatList.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;
		Req.club_tag = GameInstance.instance.mySocialInfo.my_club.club_tag;
		Req.start_idx = GameInstance.instance.mySocialInfo.chat_data.Count;

		NetInterfaceApi.instance.ChatList(Req, delegate (P_ChatList.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ChatList:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				club_chat_scroll_view.Init( RectTransformEx.getSize( club_chat_grid.GetComponent<RectTransform>() ).y, true );

				chat_check = true;
			}
		});
	}

	#region club profile
	/// <summary>
	/// Fills the profile panel from mySocialInfo.my_club and leaves edit mode: edit fields emptied
	/// and hidden, labels shown, per-field edit buttons hidden. Profile edit, joining, club
	/// creation and attendance all call it again after a successful reply.
	/// </summary>
	public void SettingClubProfile()
	{
		#region reset
		// Emptied so that OnClickClubEditApplyBtn treats an untouched field as keeping the current
		// value.
		club_edit_nick_inputField.text = string.Empty;
		club_edit_memo_inputField.text = string.Empty;
		#endregion

		#region icon
		// Linear lookup of the club's icon id; with no match the previous sprite stays.
		for (int i = 0; i < this.club_icon_data.Length; i++)
		{
			if (club_icon_data[i].club_icon_id.Equals(GameInstance.instance.mySocialInfo.my_club.club_icon_id))
			{
				club_profile_icon.sprite = (Sprite)Resources.Load(club_icon_data[i].icon_res, typeof(Sprite));
				break;
			}
		}
		#endregion

		#region top_btn
		// Precondition: the local user is in my_club_users; Find returns null otherwise and
		// reading club_grade throws.
		ClubUserInfo user_info = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq.Equals(GameInstance.instance.myInfo.user_seq));

		if (user_info.club_grade == EClubGrade.master.ToString())
		{
			club_edit_btn.SetActive(true);
			club_edit_apply_btn.SetActive(false);

			// A master who is the only member (count 1 or less) gets only the dismantle button;
			// with other members the master gets only the hand-over button.
			if (GameInstance.instance.mySocialInfo.my_club_users.Count <= 1)
			{
				club_withdraw.SetActive(false);
				club_dismatle.SetActive(true);
				club_madate_club_master.SetActive(false);
			}
			else {
				club_withdraw.SetActive(false);
				club_dismatle.SetActive(false);
				club_madate_club_master.SetActive(true);
			}
		}
		else {
			club_edit_btn.SetActive(false);
			club_edit_apply_btn.SetActive(false);
			club_withdraw.SetActive(true);
			club_dismatle.SetActive(false);
			club_madate_club_master.SetActive(false);
		}

		for (int i = 0; i < club_info_edit_btns.Length; i++)
		{
			club_info_edit_btns[i].SetActive(false);
		}
		#endregion

		#region level & tag
		club_profile_level.text = "Lv " + GameInstance.instance.mySocialInfo.my_club.level;
		club_profile_tag.text = GameInstance.instance.mySocialInfo.my_club.club_tag;
		#endregion

		#region club_nick
		club_profile_club_nick.gameObject.SetActive(true);
		club_edit_nick_inputField.gameObject.SetActive(false);
		club_profile_club_nick.text = GameInstance.instance.mySocialInfo.my_club.club_nick;
		#endregion

		#region master_nick
		club_profile_master_nick.text = GameInstance.instance.mySocialInfo.my_club.master_nick;
		#endregion

		#region member
		// Shown as current over maximum, e.g. "12 / 30".
		club_profile_member.text = GameInstance.instance.mySocialInfo.my_club.cur_member + " / " + GameInstance.instance.mySocialInfo.my_club.max_member;
		#endregion

		#region join_type
		string s_free = "UI_JoinType_Free";
		string s_accept = "UI_JoinType_Accept";

		// A join_type other than free or accept leaves the label as it was.
		if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.free.ToString())
		{
			club_profile_join_type.SetText(s_free);
		}
		else if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.accept.ToString())
		{
			club_profile_join_type.SetText(s_accept);
		}
		#endregion

		#region club_memo
		club_profile_memo.gameObject.SetActive(true);
		club_edit_memo_inputField.gameObject.SetActive(false);
		club_profile_memo.text = GameInstance.instance.mySocialInfo.my_club.memo;
		#endregion

		#region club_exp
		// The level row whose current_level equals the club level supplies the exp cap. Example:
		// exp 350 and need_club_level_exp 1000 give "350 / 1000" and a gauge at 35% of its range.
		// With no row, text and gauge keep their previous values.
		Data_Club_LevelInfo club_level = DataManager.Instance.GetDataTableOnce<Data_Club_LevelInfo>(x => x.current_level.Equals(GameInstance.instance.mySocialInfo.my_club.level));

		if( club_level != null )
		{
			club_profile_exp.text = GameInstance.instance.mySocialInfo.my_club.exp + " / " + club_level.need_club_level_exp;
			club_profile_exp_gauge.maxValue = club_level.need_club_level_exp;
			club_profile_exp_gauge.value = GameInstance.instance.mySocialInfo.my_club.exp;
		}
		#endregion

		// possible_club_attend decides whether attendance can be claimed; while it is false the
		// button is disabled and drawn with UILobby's grayscale material.
		if (GameInstance.instance.mySocialInfo.possible_club_attend)
		{
			if(null != club_attend_btn )
			{
				club_attend_btn.enabled = true;
				club_attend_btn.GetComponent< Image >().material = null;
			}
		}
		else
		{
			if(null != club_attend_btn )
			{
				club_attend_btn.enabled = false;
				club_attend_btn.GetComponent< Image >().material = UILobby.instance.grayScale;
			}
		}
	}

	#region Edit_btn

	/// <summary>
	/// Starts profile edit: the pending icon and join type are reset so apply sees no change until
	/// the user acts, and isCreateClub false sends the icon picker's choice to the profile instead
	/// of the create form.
	/// </summary>
	public void OnClickClubEditBtn()
	{
		club_edit_click_icon_num = -1;
		change_join_type = "default";

		isCreateClub = false;

		club_edit_btn.SetActive(false);
		club_edit_apply_btn.SetActive(true);

		for (int i = 0; i < club_info_edit_btns.Length; i++)
		{
			club_info_edit_btns[i].SetActive(true);
		}
	}

	/// <summary>
	/// Writes each pending change into mySocialInfo.my_club in place after taking a Clone for
	/// rollback, and sends the whole object as change_info only if something differs. Every failure
	/// path puts the clone back and redraws the profile.
	/// </summary>
	public void OnClickClubEditApplyBtn()
	{
		ClubInfo copy_club_info = GameInstance.instance.mySocialInfo.my_club.Clone();

		// Set by any field that really differs from the club's current value.
		bool havetopacket = false;

		// -1 means no icon was picked; a pick equal to the current icon counts as no change.
		if (club_edit_click_icon_num != -1)
		{
			if (!GameInstance.instance.mySocialInfo.my_club.club_icon_id.Equals(
					club_icon_data[this.club_edit_click_icon_num].club_icon_id))
			{
				GameInstance.instance.mySocialInfo.my_club.club_icon_id =
					club_icon_data[this.club_edit_click_icon_num].club_icon_id;
				havetopacket = true;
			}
		}

		// An empty nick field means keep the current nick; the memo field below follows the same
		// rule.
		if (string.IsNullOrEmpty(club_edit_nick_inputField.text))
		{
		}
		else {
			if (!GameInstance.instance.mySocialInfo.my_club.club_nick.Equals(club_edit_nick_inputField.text))
			{
				GameInstance.instance.mySocialInfo.my_club.club_nick = club_edit_nick_inputField.text;
				havetopacket = true;
			}
		}

		// "default" means the toggle was never tapped; a value equal to the club's type is no
		// change either.
		if (!GameInstance.instance.mySocialInfo.my_club.join_type.Equals(change_join_type))
		{
			if (change_join_type.Equals("default"))
			{
			}
			else
			{
				GameInstance.instance.mySocialInfo.my_club.join_type = change_join_type;
				havetopacket = true;
			}
		}

		if (string.IsNullOrEmpty(club_edit_memo_inputField.text))
		{
		}
		else {
			if (!GameInstance.instance.mySocialInfo.my_club.memo.Equals(club_edit_memo_inputField.text))
			{
				GameInstance.instance.mySocialInfo.my_club.memo = club_edit_memo_inputField.text;
				havetopacket = true;
			}
		}

		// Runs after my_club has already been changed, which is why the ban popup's callback
		// restores the clone. A ban word in either field stops the whole apply before anything is
		// sent.
		Data_BadwordInfo[] StringBadword = DataManager.Instance.GetDataTable<Data_BadwordInfo>();
		for (int j = 0; j < StringBadword.Length; j++)
		{
			if (club_edit_nick_inputField.text.Contains(StringBadword[j].word) || club_edit_memo_inputField.text.Contains(StringBadword[j].word))
			{
				Popup.ErrorCode error = new Popup.ErrorCode();
				error.Error_code = ENET_ERRORCODE.EC_NICK_BAN;
				error.Popup((ok) =>
				{
					GameInstance.instance.mySocialInfo.my_club = copy_club_info;
					SettingClubProfile();
				});
				PopupManager.Instance.Push(error, true);
				return;
			}
		}

		// The server receives the already modified my_club; on success only the profile is
		// redrawn.
		if (havetopacket)
		{
			P_ClubInfoChange.Req Req = new P_ClubInfoChange.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.change_info = GameInstance.instance.mySocialInfo.my_club;

			NetInterfaceApi.instance.ClubInfoChange(Req, delegate (P_ClubInfoChange.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.ClubInfoChange:" + Res.result);
					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
							// Both answers of the error popup roll back the same way.
							if (ok)
							{
								GameInstance.instance.mySocialInfo.my_club = copy_club_info;
								SettingClubProfile();
							}
							else
							{
								GameInstance.instance.mySocialInfo.my_club = copy_club_info;
								SettingClubProfile();
							}
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					SettingClubProfile();
				}
			});
		}
		else
		{
			// Nothing differed, so restoring the clone, equal to the current data, and redrawing
			// only leaves edit mode.
			GameInstance.instance.mySocialInfo.my_club = copy_club_info;
			SettingClubProfile();
		}
		// On the members tab the member list is rebuilt as well; this runs right after the request
		// is sent, not after its reply.
		if (club_tab_num == 5)
		{
			OnClickMyClubMember();
		}
	}
	#endregion

	#region Edit
	/// <summary>
	/// Opens the icon picker for profile edit; its rows are bound from club_icon_data.
	/// </summary>
	public void OnClickEditClubIcon()
	{
		this.club_icon_popup.SetActive(true);
		this.club_icon_scroll_view.Init(this.club_icon_data.Length, OnUpdateClubIconListEntry, OnClickClubIconListEntry, () => { });
	}

	/// <summary>
	/// Swaps the nick label for the input field, focuses it and attaches the TextChanged filter to
	/// it.
	/// </summary>
	public void OnClickEditClubNick()
	{
		club_edit_nick_inputField.onValueChanged.AddListener(delegate (string a)
		{
			TextChanged(club_edit_nick_inputField);
		});
		club_edit_nick_inputField.gameObject.SetActive(true);
		club_profile_club_nick.gameObject.SetActive(false);
		club_edit_nick_inputField.ActivateInputField();
	}

	/// <summary>
	/// Cycles the pending join type: "default" and "free" go to accept, "accept" goes to free.
	/// Example: for an accept club the first tap gives "accept", which apply treats as no change; a
	/// second tap gives "free".
	/// </summary>
	public void OnClickEditClubJoinType()
	{
		string s_free = "UI_JoinType_Free";
		string s_accept = "UI_JoinType_Accept";

		if (change_join_type.Equals("default"))
		{
			club_profile_join_type.SetText(s_accept);
			change_join_type = "accept";
		}
		else if (change_join_type.Equals("free"))
		{
			club_profile_join_type.SetText(s_accept);
			change_join_type = "accept";
		}
		else if (change_join_type.Equals("accept"))
		{
			club_profile_join_type.SetText(s_free);
			change_join_type = "free";
		}
	}

	/// <summary>
	/// Memo counterpart of OnClickEditClubNick: swaps the memo label for its field, focuses it and
	/// attaches the filter.
	/// </summary>
	public void OnClickEditClubMemo()
	{
		club_edit_memo_inputField.onValueChanged.AddListener(delegate (string a)
		{
			TextChanged(club_edit_memo_inputField);
		});
		club_edit_memo_inputField.gameObject.SetActive(true);
		club_profile_memo.gameObject.SetActive(false);
		club_edit_memo_inputField.ActivateInputField();
	}
	#endregion
	#endregion

	#region club_join

	/// <summary>
	/// Shows the join tab, leaves friends edit mode, turns club chat off in the top bar and loads
	/// the non-search club list.
	/// </summary>
	public void OnClickClubJoin()
	{
		club_withdraw.SetActive(false);
		club_dismatle.SetActive(false);
		club_madate_club_master.SetActive(false);
		default_club_info.SetActive(true);

		club_join_group.SetActive(true);
		club_create_group.SetActive(false);
		club_friends_group.SetActive(false);
		club_search_group.SetActive(false);
		club_my_group.SetActive(false);
		club_my_member_group.SetActive(false);

		search_info.SetActive(false);
		my_club_info.SetActive(false);

		edit_click_check = false;
		edit_btn.sprite = green_sprite;
		social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
		social_edit_friends_select.sprite = social_edit_off_circle;
		save_remove_friends.Clear();
	
		UI_top.instance.isChat = false;

		P_ClubList.Req Req = new P_ClubList.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;
		// search false asks for the join list; ClubTabOfClubSearch sends the same request with
		// search true.
		Req.search = false;

		NetInterfaceApi.instance.ClubList(Req, delegate (P_ClubList.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ClubList:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else if (Res.result == ENET_ERRORCODE.EC_EXIST_CLUB) {
					Close();
					UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true, false);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				// Rows are bound from club_list, so it is replaced before Init is called with the
				// same count.
				club_list = Res.club_list;

				this.club_join_scroll_view.Init(Res.club_list.Count, OnUpdateClubJoinListEntry, OnClickClubJoinListEntry, () => { });
			}
		});
	}

	/// <summary>
	/// true while the icon picker feeds the create form, false while it feeds profile edit;
	/// OnClickClubCreate and OnClickClubEditBtn set it.
	/// </summary>
	private bool isCreateClub = true;

	/// <summary>
	/// Shows the create form and resets it: placeholders with their 12 and 150 limits, price and
	/// currency icon from shop_data, join type Free and the first icon of club_icon_data.
	/// </summary>
	public void OnClickClubCreate()
	{
		club_name_placeholder.SetText("UI_TypeLimit", 12);
		club_memo_placeholder.SetText("UI_TypeLimit", 150);

		club_withdraw.SetActive(false);
		club_dismatle.SetActive(false);
		club_madate_club_master.SetActive(false);

		club_join_group.SetActive(false);
		club_create_group.SetActive(true);
		club_friends_group.SetActive(false);
		club_search_group.SetActive(false);
		club_my_group.SetActive(false);
		club_my_member_group.SetActive(false);

		search_info.SetActive(false);
		my_club_info.SetActive(false);

		default_club_info.SetActive(true);

		edit_click_check = false;
		edit_btn.sprite = green_sprite;
		social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
		social_edit_friends_select.sprite = social_edit_off_circle;
		save_remove_friends.Clear();

		isCreateClub = true;

		UI_top.instance.isChat = false;

		// A currency other than gold or cash leaves the previous currency sprite in place.
		if (shop_data.currency == EShopCurrency.gold.ToString())
		{
			club_create_price_currency_icon.sprite = SettingResources.rewardMonetary_gold;
		}
		else if (shop_data.currency == EShopCurrency.cash.ToString())
		{
			club_create_price_currency_icon.sprite = SettingResources.rewardMonetary_cash;
		}
		// N0 gives a thousands-separated whole number, e.g. 5000 as "5,000" under an English
		// culture.
		club_create_price.text = shop_data.price.ToString("N0");

		// Reset to "default" while the label reads Free; OnClickClubCreateBtn sends "default" as
		// "free", so label and request agree.
		change_join_type = "default";

		string s_free = "UI_JoinType_Free";

		club_join_type.SetText(s_free);

		club_create_icon.sprite = Resources.Load<Sprite>(club_icon_data[0].icon_res);
		club_create_icon_id = club_icon_data[0].club_icon_id;
	}
	#endregion

	#region club_friends
	/// <summary>
	/// Shows the friends tab and rebuilds myFriends from mySocialInfo with no server request.
	/// Unlike the other tab handlers it leaves edit mode as it is, so the redraw at the end of
	/// OnClickEditBtn keeps edit mode on.
	/// </summary>
	public void OnClickFriends()
	{
		club_withdraw.SetActive(false);
		club_dismatle.SetActive(false);
		club_madate_club_master.SetActive(false);

		club_join_group.SetActive(false);
		club_create_group.SetActive(false);
		club_friends_group.SetActive(true);
		club_search_group.SetActive(false);
		club_my_group.SetActive(false);
		club_my_member_group.SetActive(false);

		search_info.SetActive(false);
		my_club_info.SetActive(false);

		default_club_info.SetActive(false);

		UI_top.instance.isChat = false;
		#region packet
		myFriends.Clear();

		// A blank FriendInfo serves as the header row of each block.
		if (GameInstance.instance.mySocialInfo.res_friends.Count > 0)
		{
			myFriends.Add(new Network.Packet.FriendInfo());
			myFriends.AddRange(GameInstance.instance.mySocialInfo.res_friends);
		}

		if (GameInstance.instance.mySocialInfo.my_friends.Count > 0)
		{
			myFriends.Add(new Network.Packet.FriendInfo());

			myFriends.AddRange(GameInstance.instance.mySocialInfo.my_friends);
		}

		this.friends_scroll_view.Init(myFriends.Count, OnUpdateFriendsListEntry, OnClickFriendsListEntry, () => { });
		#endregion
	}
	#endregion

	#region club_search
	/// <summary>
	/// With cur_club_tap set (returning to this tab), userOrclub 1 reopens the club sub-tab and any
	/// other value the user sub-tab; a fresh visit always starts on the user sub-tab.
	/// </summary>
	public void OnClickSearch()
	{
		club_withdraw.SetActive(false);
		club_dismatle.SetActive(false);
		club_madate_club_master.SetActive(false);

		club_join_group.SetActive(false);
		club_create_group.SetActive(false);
		club_friends_group.SetActive(false);
		club_search_group.SetActive(true);
		club_my_group.SetActive(false);
		club_my_member_group.SetActive(false);

		search_info.SetActive(true);
		my_club_info.SetActive(false);

		default_club_info.SetActive(false);

		edit_click_check = false;
		edit_btn.sprite = green_sprite;
		social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
		social_edit_friends_select.sprite = social_edit_off_circle;
		save_remove_friends.Clear();

		UI_top.instance.isChat = false;

		if (UI_top.instance.cur_club_tap)
		{
			if (UI_top.instance.userOrclub == 0)
			{
				UserTabOfClubSearch();
			}
			else if (UI_top.instance.userOrclub == 1)
			{
				ClubTabOfClubSearch();
			}
			else {
				UserTabOfClubSearch();
			}
		}
		else {

			UserTabOfClubSearch();
		}
	}
	#endregion

	#region my_club
	/// <summary>
	/// Shows the own-club tab with profile, notice and chat. isChat is set true only here; every
	/// other tab handler sets it false.
	/// </summary>
	public void OnClickMyClub()
	{
		SettingClubProfile();

		club_join_group.SetActive(false);
		club_create_group.SetActive(false);
		club_friends_group.SetActive(false);
		club_search_group.SetActive(false);
		club_my_group.SetActive(true);
		club_my_member_group.SetActive(false);

		search_info.SetActive(false);
		my_club_info.SetActive(true);

		default_club_info.SetActive(false);

		edit_click_check = false;
		edit_btn.sprite = green_sprite;
		social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
		social_edit_friends_select.sprite = social_edit_off_circle;
		save_remove_friends.Clear();

		UI_top.instance.isChat = true;

		// Notice and chat are loaded before the club_state check, so they run even when the
		// not-joined error follows.
		ConfirmNotifyCheck();
		SettingMyChat();

		if (GameInstance.instance.mySocialInfo.club_state == 0 || GameInstance.instance.mySocialInfo.club_state == 1)
		{
			ShowNotJoinClubError();
		}
		else if (GameInstance.instance.mySocialInfo.club_state == 2)
		{
			SettingClubManageBtns();
		}
	}

	/// <summary>
	/// Shows the member tab and rebuilds club_user_base_info from mySocialInfo with no server
	/// request. Free clubs list members only; accept clubs list the join-request block first.
	/// </summary>
	public void OnClickMyClubMember()
	{
		SettingClubProfile();

		club_join_group.SetActive(false);
		club_create_group.SetActive(false);
		club_friends_group.SetActive(false);
		club_search_group.SetActive(false);
		club_my_group.SetActive(false);
		club_my_member_group.SetActive(true);

		search_info.SetActive(false);
		my_club_info.SetActive(true);

		default_club_info.SetActive(false);

		edit_click_check = false;
		edit_btn.sprite = green_sprite;
		social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
		social_edit_friends_select.sprite = social_edit_off_circle;
		save_remove_friends.Clear();

		UI_top.instance.isChat = false;

		if (GameInstance.instance.mySocialInfo.club_state == 0 || GameInstance.instance.mySocialInfo.club_state == 1)
		{
			ShowNotJoinClubError();
		}
		else if (GameInstance.instance.mySocialInfo.club_state == 2)
		{
			SettingClubManageBtns();

			if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.free.ToString())
			{
				club_user_info.Clear();

				if (GameInstance.instance.mySocialInfo.my_club_users.Count > 0)
				{
					// Blank row used as the members header.
					club_user_info.Add(new ClubUserInfo());
					club_user_info.AddRange(GameInstance.instance.mySocialInfo.my_club_users);
				}

				club_user_base_info.Clear();
				foreach (ClubUserInfo user in club_user_info)
				{
					club_user_base_info.Add(user);
				}
			}
			else if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.accept.ToString())
			{
				club_join_req_user_info.Clear();

				if (GameInstance.instance.mySocialInfo.join_req_users.Count > 0)
				{
					club_join_req_user_info.Add(new ClubJoinReqInfo());
					club_join_req_user_info.AddRange(GameInstance.instance.mySocialInfo.join_req_users);
				}

				club_user_info.Clear();

				if (GameInstance.instance.mySocialInfo.my_club_users.Count > 0)
				{
					club_user_info.Add(new ClubUserInfo());
					club_user_info.AddRange(GameInstance.instance.mySocialInfo.my_club_users);
				}

				club_user_base_info.Clear();
				foreach (ClubJoinReqInfo req_user in club_join_req_user_info)
				{
					club_user_base_info.Add(req_user);
				}
				foreach (ClubUserInfo user in club_user_info)
				{
					club_user_base_info.Add(user);
				}
			}

			// Only club_state 2 rebuilds the view; for 0 and 1 it keeps its old rows.
			this.club_member_scroll_view.Init(club_user_base_info.Count, OnUpdateClubMemberListEntry, OnClickClubMemberListEntry, () => { });
		}
	}

	/// <summary>
	/// Error shown to a user in club_state 0 or 1 who reaches one of the own-club tabs.
	/// </summary>
	void ShowNotJoinClubError()
	{
		Popup.ErrorCode error = new Popup.ErrorCode();
		error.Error_code = ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
		error.Popup((ok) =>
		{
		});
		PopupManager.Instance.Push(error, true);
	}

	/// <summary>
	/// Same choice of buttons as in SettingClubProfile, with the same need for the local user to be
	/// in my_club_users; a grade other than master, submaster or normal leaves the buttons
	/// unchanged.
	/// </summary>
	void SettingClubManageBtns()
	{
		ClubUserInfo user_info = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq.Equals(GameInstance.instance.myInfo.user_seq));

		if (user_info.club_grade == EClubGrade.master.ToString())
		{
			bool only_master = GameInstance.instance.mySocialInfo.my_club_users.Count <= 1;

			club_withdraw.SetActive(false);
			club_dismatle.SetActive(only_master);
			club_madate_club_master.SetActive(!only_master);
		}
		else if (user_info.club_grade == EClubGrade.submaster.ToString() || user_info.club_grade == EClubGrade.normal.ToString())
		{
			club_withdraw.SetActive(true);
			club_dismatle.SetActive(false);
			club_madate_club_master.SetActive(false);
		}
	}
	#endregion

	#region refresh_chat

	/// <summary>
	/// Decides how the club notice shows, using three PlayerPrefs keys: "notifyDt" holds notify_dt
	/// of the last notice seen, "never" is 1 for hidden and 2 for shown, "folding" is 1 for folded
	/// and 2 for expanded. A notify_dt different from the stored one counts as a new notice and
	/// resets it to shown and expanded.
	/// </summary>
	public void ConfirmNotifyCheck() {
		ClubUserInfo user_info = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq.Equals(GameInstance.instance.myInfo.user_seq));

		// A user missing from my_club_users leaves the notice UI untouched.
		if (user_info != null)
		{
			if (user_info.club_grade == EClubGrade.master.ToString())
			{
				notify_obj.SetActive(true);
			}
			else if (user_info.club_grade == EClubGrade.submaster.ToString())
			{
				notify_obj.SetActive(true);
			}
			else if (user_info.club_grade == EClubGrade.normal.ToString())
			{
				notify_obj.SetActive(false);
			}

			// An empty memo hides the notice without touching PlayerPrefs.
			if (string.IsNullOrEmpty(GameInstance.instance.mySocialInfo.my_club.notify_memo))
			{
				notify_group.SetActive(false);
				return;
			}
			else {
				if (PlayerPrefs.GetString("notifyDt") == GameInstance.instance.mySocialInfo.my_club.notify_dt)
				{
					notify_text.text = GameInstance.instance.mySocialInfo.my_club.notify_memo;

					// never 1 hides and 2 shows; an unset key reads as 0 and leaves notify_group
					// as it was.
					if (PlayerPrefs.GetInt("never") == 1)
					{
						notify_group.SetActive(false);
					}
					else if (PlayerPrefs.GetInt("never") == 2)
					{
						notify_group.SetActive(true);
						// Folded: y 153, height 74. Expanded: y 87.64, height 204.72. With a
						// centered pivot both put the top edge at about y 190 (153 + 37 and 87.64
						// + 102.36), so folding shrinks the box toward its top.
						if (PlayerPrefs.GetInt("folding") == 1)
						{
							notify_group.SetActive(true);
							notify_anim.GetComponent<RectTransform>().localPosition = new Vector3(170.8f, 153f, 0f);
							RectTransformEx.setSize(notify_anim.GetComponent<RectTransform>(), new Vector2(870.8f, 74f));

						}
						else if (PlayerPrefs.GetInt("folding") == 2)
						{
							notify_group.SetActive(true);
							notify_anim.GetComponent<RectTransform>().localPosition = new Vector3(170.8f, 87.64f, 0f);
							RectTransformEx.setSize(notify_anim.GetComponent<RectTransform>(), new Vector2(870.8f, 204.72f));
						}
					}
				}
				else {
					PlayerPrefs.SetInt("folding", 2);
					PlayerPrefs.SetString("notifyDt", GameInstance.instance.mySocialInfo.my_club.notify_dt);
					PlayerPrefs.SetInt("never", 2);
					notify_text.text = GameInstance.instance.mySocialInfo.my_club.notify_memo;
					notify_group.SetActive(true);
					notify_anim.GetComponent<RectTransform>().localPosition = new Vector3(170.8f, 87.64f, 0f);
					RectTransformEx.setSize(notify_anim.GetComponent<RectTransform>(), new Vector2(870.8f, 204.72f));
				}
			}
		}
	}

	#endregion

	#region club_notify
	public void OnClickNotifyBtn() {

		notify_popup.SetActive(true);
	}

	/// <summary>
	/// Posts the notice written in the popup; empty text is refused with EC_NICK_LENGH before any
	/// request is sent.
	/// </summary>
	public void OnOKInputField() {
		if (string.IsNullOrEmpty(notify_popup_text.text))
		{
			Popup.ErrorCode error = new Popup.ErrorCode();
			error.Error_code = ENET_ERRORCODE.EC_NICK_LENGH;
			error.Popup((ok) =>
			{
			});
			PopupManager.Instance.Push(error, true);
		}
		else {
			P_ClubNotify.Req Req = new P_ClubNotify.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.notify_memo = notify_popup_text.text;

			NetInterfaceApi.instance.ClubNotify(Req, delegate (P_ClubNotify.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.ClubClubNotify:" + Res.result);
					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else {
					// On success the popup is closed and cleared, and the new memo is shown
					// expanded with "never" set to 2, the same state ConfirmNotifyCheck gives a
					// new notice.
					notify_popup.SetActive(false);
					notify_group.SetActive(true);
					notify_popup_inputField.text = string.Empty;
					notify_popup_text.text = string.Empty;
					notify_text.text = Res.notify_memo;

					// notifyDt is taken from my_club, which NetInterfaceApi.ClubNotify has just set
					// from the response, so the new notice counts as seen.
					PlayerPrefs.SetString("notifyDt", GameInstance.instance.mySocialInfo.my_club.notify_dt);
					PlayerPrefs.SetInt("folding", 2);
					PlayerPrefs.SetInt("never", 2);

					notify_group.SetActive(true);
					notify_anim.GetComponent<RectTransform>().localPosition = new Vector3(170.8f, 87.64f, 0f);
					RectTransformEx.setSize(notify_anim.GetComponent<RectTransform>(), new Vector2(870.8f, 204.72f));
				}
			});
		}
	}

	public void OnCancelInputField()
	{
		notify_popup_inputField.text = string.Empty;
		notify_popup_text.text = string.Empty;
		notify_popup.SetActive(false);
	}

	/// <summary>
	/// Plays "club_notify" forward, which folds the notice, and stores folding 1 so
	/// ConfirmNotifyCheck restores the folded layout next time.
	/// </summary>
	public void OnClickFolderNotify()
	{
		PlayerPrefs.SetInt("folding", 1);
		temp = notify_anim.GetComponent<Animation>();
		temp["club_notify"].speed = 1;
		temp.Play();
	}

	/// <summary>
	/// Hides this notice until one with another notify_dt arrives, at which point
	/// ConfirmNotifyCheck sets "never" back to 2.
	/// </summary>
	public void OnClickNeverRepeatNotify()
	{
		PlayerPrefs.SetInt("never", 1);
		notify_group.SetActive(false);
	}

	/// <summary>
	/// Toggles the fold: from folded it plays the clip backwards from its end (normalizedTime 1,
	/// speed -1) to expand; from expanded it plays forward to fold. An unset folding key does
	/// nothing.
	/// </summary>
	public void OnClickOpenNotify()
	{
		if (PlayerPrefs.GetInt("folding") == 1)
		{
			PlayerPrefs.SetInt("folding", 2);
			temp = notify_anim.GetComponent<Animation>();
			temp["club_notify"].normalizedTime = 1f;
			temp["club_notify"].speed = -1;
			temp.Play();
		}
		else if (PlayerPrefs.GetInt("folding") == 2)
		{
			PlayerPrefs.SetInt("folding", 1);
			temp = notify_anim.GetComponent<Animation>();
			temp["club_notify"].speed = 1;
			temp.Play();
		}
	}

	#endregion

	/// <summary>
	/// club_attend
	/// </summary>
	public void OnClickClubAttend()
	{
		// Sends the attendance claim; on success the reward items go to a new RewardProduction,
		// the button is disabled and greyed, and the profile is redrawn from possible_club_attend.
		P_ClubAttend.Req Req = new P_ClubAttend.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;

		NetInterfaceApi.instance.ClubAttend(Req, delegate (P_ClubAttend.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ClubClubNotify:" + Res.result);
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else {
				RewardProduction _rewardProduction = null;
				_rewardProduction = new RewardProduction(Res.reward_item);

				club_attend_btn.enabled = false;
				club_attend_btn.GetComponent< Image >().material = UILobby.instance.grayScale;

				SettingClubProfile();
			}
		});
	}

	#region UserOrClub_Tab

	/// <summary>
	/// userSearch
	/// </summary>
	public void UserTabOfClubSearch()
	{
		// Styles the user sub-tab as selected, clears apply_user_seq and loads recommended users;
		// rows read reccomand_friends_list once search_user_check is 0.
		search_placeholder.SetText("UI_TypeNickname");

		// Stored in UI_top so OnClickSearch can reopen this sub-tab when the section is reopened.
		UI_top.instance.userOrclub = 0;
		apply_user_seq.Clear();
		user_search_tab.GetComponent<Image>().sprite = team_btn_tap2;
		user_search_tab.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
		user_search_tab.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
		user_search_tab.transform.GetChild(0).GetComponent<Text>().font = notosans_black;
		club_search_tab.GetComponent<Image>().sprite = team_btn_tap1;
		club_search_tab.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
		club_search_tab.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
		club_search_tab.transform.GetChild(0).GetComponent<Text>().font = notosans_medium;

		user_search_scroll_view.gameObject.SetActive(true);
		club_search_scroll_view.gameObject.SetActive(false);

		clubOruser_check = true;

		#region packet

		P_RecommendFriendList.Req Req = new P_RecommendFriendList.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;

		NetInterfaceApi.instance.RecommendFriendList(Req, delegate (P_RecommendFriendList.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.RecommendFriendList:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				search_user_check = 0;

				this.reccomand_friends_list = Res.recommends_friends;

				this.user_search_scroll_view.Init(reccomand_friends_list.Count, OnUpdateUserSearchListEntry, OnClickUserSearchListEntry, () => { });
			}
		});
		#endregion
	}

	/// <summary>
	/// ClubSearch
	/// </summary>
	public void ClubTabOfClubSearch()
	{
		// Club counterpart of UserTabOfClubSearch: loads clubs with search true into club_list and
		// sets search_club_check to 0; apply_user_seq is left as it is.
		search_placeholder.SetText("UI_TypeClubname");

		UI_top.instance.userOrclub = 1;
		user_search_tab.GetComponent<Image>().sprite = team_btn_tap1;
		user_search_tab.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
		user_search_tab.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
		user_search_tab.transform.GetChild(0).GetComponent<Text>().font = notosans_medium;
		club_search_tab.GetComponent<Image>().sprite = team_btn_tap2;
		club_search_tab.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
		club_search_tab.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
		club_search_tab.transform.GetChild(0).GetComponent<Text>().font = notosans_black;

		user_search_scroll_view.gameObject.SetActive(false);
		club_search_scroll_view.gameObject.SetActive(true);

		clubOruser_check = false;

		#region packet
		P_ClubList.Req Req = new P_ClubList.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;
		Req.search = true;

		NetInterfaceApi.instance.ClubList(Req, delegate (P_ClubList.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ClubList:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				search_club_check = 0;

				this.club_list = Res.club_list;

				this.club_search_scroll_view.Init(Res.club_list.Count, OnUpdateClubSearchListEntry, OnClickClubSearchListEntry, () => { });
			}
		});
		#endregion
	}
	#endregion

	#region club_join
	/// <summary>
	/// Binds the row to club_list[index]; the view's count came from the same list.
	/// </summary>
	public void OnUpdateClubJoinListEntry(GameObject target, int index)
	{
		UIClubJoinElement club_join_elemnt = target.GetComponent<UIClubJoinElement>();

		club_join_elemnt.SetClubJoinElement(club_list[index]);
	}

	/// <summary>
	/// Handles both buttons of a join row by the clicked button's name: join sends JoinClub,
	/// profile stores the club tag in UI_top and opens the club profile section.
	/// </summary>
	public void OnClickClubJoinListEntry(GameObject target, int index)
	{
		UIClubJoinElement club_join_elemnt = target.GetComponent<UIClubJoinElement>();

		if (UICustomButton.current.name == "club_join_btn")
		{
			#region packet
			P_JoinClub.Req Req = new P_JoinClub.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.club_tag = club_list[index].club_tag;

			NetInterfaceApi.instance.JoinClub(Req, delegate (P_JoinClub.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.JoinClub:" + Res.result);

					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					// The listed join type is compared with the one in the reply, which covers a
					// club whose type changed since the list was loaded. Listed free and still
					// free means joined, so SocialInfo is fetched and the joined layout with tab 4
					// is shown.
					if (club_list[index].join_type == EJoinType.free.ToString())
					{
						#region free 

						if (club_list[index].join_type == Res.join_type)
						{
							#region packet
							P_SocialInfo.Req social_req = new P_SocialInfo.Req();
							social_req.user_seq = GameInstance.instance.myInfo.user_seq;

							NetInterfaceApi.instance.SocialInfo(social_req, delegate (P_SocialInfo.ResCallback social_res)
							{
								if (social_res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
								{
									print("#network# NetInterfaceApi.instance.SocialInfo:" + social_res.result);

									if (social_res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
									{
										Popup.OneButton one_popup = new Popup.OneButton();
										one_popup.Title = "UI_VersionUpdate ";
										one_popup.Message = "Sys_popup_versionUpdate";
										one_popup.Monetary = null;
										one_popup.FirstBtn_Txt = "UI_Confirm";
										one_popup.Popup((ok1) =>
										{
											Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
										});
										PopupManager.Instance.Push(one_popup, true);
									}
									else {
										Popup.ErrorCode error = new Popup.ErrorCode();
										error.Error_code = social_res.result;
										error.Popup((ok) =>
										{
										});
										PopupManager.Instance.Push(error, true);
									}

								}
								else
								{
									club_join_check = true;

									buttons[0].button.gameObject.SetActive(!club_join_check);
									buttons[1].button.gameObject.SetActive(!club_join_check);
									buttons[4].button.gameObject.SetActive(club_join_check);
									buttons[5].button.gameObject.SetActive(club_join_check);

									SettingClubProfile();
									Show(4);
								}
							});
							#endregion
						}
						else {
							//acceptBtn
							club_join_elemnt.club_join_btn.GetComponent<UICustomButton>().enabled = false;
							// Listed as free but the reply names another type: the row turns into
							// a grey, disabled pending-request button.
							club_join_elemnt.club_join_btn.material = UILobby.instance.grayScale;
							club_join_elemnt.club_join_txt.SetText(club_join_elemnt.club_accept);
							club_join_elemnt.club_join_btn.sprite = club_join_elemnt.club_accept_sprite;
						}
						#endregion
					}
					else if (club_list[index].join_type == EJoinType.accept.ToString())
					{
						#region accept

						// Listed as accept and still accept: the request is pending, so the join
						// button is disabled and greyed. If the reply names another type, the user
						// is treated as joined and the joined layout is shown.
						if (club_list[index].join_type == Res.join_type)
						{
							club_join_elemnt.club_join_btn.GetComponent<UICustomButton>().enabled = false;
							club_join_elemnt.club_join_btn.material = UILobby.instance.grayScale;
						}
						else {
							club_join_elemnt.club_join_btn.sprite = club_join_elemnt.club_join_sprite;
							club_join_elemnt.club_join_txt.SetText(club_join_elemnt.club_free);

							#region packet
							P_SocialInfo.Req social_req = new P_SocialInfo.Req();
							social_req.user_seq = GameInstance.instance.myInfo.user_seq;

							NetInterfaceApi.instance.SocialInfo(social_req, delegate (P_SocialInfo.ResCallback social_res)
							{
								if (social_res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
								{
									print("#network# NetInterfaceApi.instance.SocialInfo:" + social_res.result);

									if (social_res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
									{
										Popup.OneButton one_popup = new Popup.OneButton();
										one_popup.Title = "UI_VersionUpdate ";
										one_popup.Message = "Sys_popup_versionUpdate";
										one_popup.Monetary = null;
										one_popup.FirstBtn_Txt = "UI_Confirm";
										one_popup.Popup((ok1) =>
										{
											Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
										});
										PopupManager.Instance.Push(one_popup, true);
									}
									else {
										Popup.ErrorCode error = new Popup.ErrorCode();
										error.Error_code = social_res.result;
										error.Popup((ok) =>
										{
										});
										PopupManager.Instance.Push(error, true);
									}
								}
								else
								{
									club_join_check = true;

									buttons[0].button.gameObject.SetActive(!club_join_check);
									buttons[1].button.gameObject.SetActive(!club_join_check);
									buttons[4].button.gameObject.SetActive(club_join_check);
									buttons[5].button.gameObject.SetActive(club_join_check);
									SettingClubProfile();
									Show(4);
								}
							});
							#endregion
						}
						#endregion
					}
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "club_profile_btn")
		{
			// The club profile section reads click_club_tag from UI_top.
			UI_top.instance.click_club_tag = club_list[index].club_tag;

			Close();
			UIManager.instance.ActiveUi(UiId.UISectionClubProfileManagement, null, true , false );
		}
	}
	#endregion

	#region club_search
	/// <summary>
	/// search_club_check 0 binds from club_list and 1 from search_club; any other value leaves the
	/// row unbound.
	/// </summary>
	public void OnUpdateClubSearchListEntry(GameObject target, int index)
	{
		UIClubSearchElement club_search_elemnt = target.GetComponent<UIClubSearchElement>();

		if (search_club_check == 0)
		{
			club_search_elemnt.SetClubSearchElement(club_list[index]);
		}
		else if (search_club_check == 1)
		{
			club_search_elemnt.SetClubSearchElement(search_club[index]);
		}

	}

	/// <summary>
	/// Same actions as a join row with the list chosen by search_club_check; here the reply's join
	/// type isn't compared, so a listed free club is treated as joined and a listed accept club's
	/// button is greyed.
	/// </summary>
	public void OnClickClubSearchListEntry(GameObject target, int index)
	{
		UIClubSearchElement club_search_elemnt = target.GetComponent<UIClubSearchElement>();

		List<ClubInfo> cur_club_info = new List<ClubInfo>();

		if (search_club_check == 0)
		{
			cur_club_info = club_list;
		}
		else if (search_club_check == 1)
		{
			cur_club_info = search_club;
		}

		if (UICustomButton.current.name == "club_profile_btn")
		{
			UI_top.instance.click_club_tag = cur_club_info[index].club_tag;
			Close();
			UIManager.instance.ActiveUi(UiId.UISectionClubProfileManagement, null, true , false );
		}
		else if (UICustomButton.current.name == "club_join_btn")
		{
			#region packet
			P_JoinClub.Req Req = new P_JoinClub.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.club_tag = cur_club_info[index].club_tag;

			NetInterfaceApi.instance.JoinClub(Req, delegate (P_JoinClub.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.JoinClub:" + Res.result);

					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					if (cur_club_info[index].join_type == EJoinType.free.ToString())
					{
						#region packet
						P_SocialInfo.Req social_req = new P_SocialInfo.Req();
						social_req.user_seq = GameInstance.instance.myInfo.user_seq;

						NetInterfaceApi.instance.SocialInfo(social_req, delegate (P_SocialInfo.ResCallback social_res)
						{
							if (social_res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
							{
								print("#network# NetInterfaceApi.instance.SocialInfo:" + social_res.result);

								if (social_res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
								{
									Popup.OneButton one_popup = new Popup.OneButton();
									one_popup.Title = "UI_VersionUpdate ";
									one_popup.Message = "Sys_popup_versionUpdate";
									one_popup.Monetary = null;
									one_popup.FirstBtn_Txt = "UI_Confirm";
									one_popup.Popup((ok1) =>
									{
										Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
									});
									PopupManager.Instance.Push(one_popup, true);
								}
								else {
									Popup.ErrorCode error = new Popup.ErrorCode();
									error.Error_code = social_res.result;
									error.Popup((ok) =>
									{
									});
									PopupManager.Instance.Push(error, true);
								}
							}
							else
							{
								club_join_check = true;

								buttons[0].button.gameObject.SetActive(!club_join_check);
								buttons[1].button.gameObject.SetActive(!club_join_check);
								buttons[4].button.gameObject.SetActive(club_join_check);
								buttons[5].button.gameObject.SetActive(club_join_check);
								SettingClubProfile();
								Show(4);
							}
						});
						#endregion
					}
					else if (cur_club_info[index].join_type == EJoinType.accept.ToString())
					{
						//acceptBtn
						club_search_elemnt.club_join_btn.GetComponent<UICustomButton>().enabled = false;
						club_search_elemnt.club_join_btn.material = UILobby.instance.grayScale;
					}
				}
			});
			#endregion
		}
	}
	#endregion

	#region user_search
	/// <summary>
	/// apply_user_seq is passed to every row along with its user, for rows that already got a
	/// request during this visit.
	/// </summary>
	public void OnUpdateUserSearchListEntry(GameObject target, int index)
	{
		UIUserSearchElement user_search_element = target.GetComponent<UIUserSearchElement>();

		if (search_user_check == 0)
		{
			user_search_element.SetUserSearchElement(reccomand_friends_list[index], apply_user_seq);
		}
		else if (search_user_check == 1)
		{
			user_search_element.SetUserSearchElement(search_friend[index], apply_user_seq);
		}
	}

	/// <summary>
	/// Friend request or profile view for a user row; the target comes from reccomand_friends_list
	/// or search_friend according to search_user_check.
	/// </summary>
	public void OnClickUserSearchListEntry(GameObject target, int index)
	{
		UIUserSearchElement user_search_element = target.GetComponent<UIUserSearchElement>();
		
		// Captured before the request so the list can be put back at the same scroll offset after
		// the rebuild.
		Vector3 save_user_grid = user_search_grid.transform.localPosition;

		if (UICustomButton.current.name == "user_add_friends_btn")
		{
			#region packet
			P_FriendRequest.Req Req = new P_FriendRequest.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;

			if (search_user_check == 0)
			{
				Req.target_user_seq = reccomand_friends_list[index].user_seq;
			}
			else if (search_user_check == 1)
			{
				Req.target_user_seq = search_friend[index].user_seq;
			}

			NetInterfaceApi.instance.FriendRequest(Req, delegate (P_FriendRequest.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.FriendRequest:" + Res.result);
					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else {
					// On success the user is added to apply_user_seq and the same source list is
					// bound again.
					if (search_user_check == 0)
					{
						Req.target_user_seq = reccomand_friends_list[index].user_seq;
						apply_user_seq.Add(reccomand_friends_list[index].user_seq);
						user_search_scroll_view.Init(reccomand_friends_list.Count, OnUpdateUserSearchListEntry, OnClickUserSearchListEntry, () => { });
					}
					else if (search_user_check == 1)
					{
						Req.target_user_seq = search_friend[index].user_seq;
						apply_user_seq.Add(search_friend[index].user_seq);
						user_search_scroll_view.Init(search_friend.Count, OnUpdateUserSearchListEntry, OnClickUserSearchListEntry, () => { });
					}
					user_search_grid.transform.localPosition = save_user_grid;
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "user_profile_btn")
		{
			#region packet
			P_UserProfile.Req Req = new P_UserProfile.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;

			if (search_user_check == 0)
			{
				Req.profile_user_seq = reccomand_friends_list[index].user_seq;
			}
			else if (search_user_check == 1)
			{
				Req.profile_user_seq = search_friend[index].user_seq;
			}
			NetInterfaceApi.instance.UserProfile(Req, delegate (P_UserProfile.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);

					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else {
					// The user profile section reads user_profile_info and friendReq from UI_top,
					// so both are set before this section closes.
					UI_top.instance.user_profile_info = Res.profile;
					UI_top.instance.friendReq = Res.friendReq;
					Close();
					UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement, null, true , false );
				}
			});
			#endregion
		}
	}
	#endregion
	#region club_member

	#region club_member_list

	/// <summary>
	/// Chooses header or member layout for each row. acount is the members header's index:
	/// club_join_req_user_info.Count for accept clubs and 0 for free ones. Example with 2 requests:
	/// acount is 3, row 0 is the requests header, row 3 the members header, and rows 1, 2 and 4
	/// onward are people.
	/// </summary>
	public void OnUpdateClubMemberListEntry(GameObject target, int index)
	{
		UIClubMemberElement club_member_element = target.GetComponent<UIClubMemberElement>();

		// Looked up for every row; the same precondition as in SettingClubProfile applies.
		ClubUserInfo grade_check = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq.Equals(GameInstance.instance.myInfo.user_seq));

		int acount = 0;

		if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.free.ToString())
		{
			acount = 0;
		}
		else if (GameInstance.instance.mySocialInfo.my_club.join_type == EJoinType.accept.ToString())
		{
			acount = club_join_req_user_info.Count;
		}

		if (grade_check.club_grade == EClubGrade.master.ToString())
		{
			if (acount > 0)
			{
				if (index == 0)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Rcv_Req");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else if (index == acount)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Member");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else
				{
					club_member_element.line_group.SetActive(false);
					club_member_element.club_member_info_group.SetActive(true);
				}
			}
			else if (acount <= 0)
			{
				if (index == 0)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Member");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else
				{
					club_member_element.line_group.SetActive(false);
					club_member_element.club_member_info_group.SetActive(true);
				}
			}
		}
		else if (grade_check.club_grade == EClubGrade.submaster.ToString())
		{
			if (acount > 0)
			{
				if (index == 0)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Rcv_Req");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else if (index == acount)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Member");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else
				{
					club_member_element.line_group.SetActive(false);
					club_member_element.club_member_info_group.SetActive(true);
				}
			}
			else if (acount <= 0)
			{
				if (index == 0)
				{
					club_member_element.line_group.SetActive(true);
					club_member_element.line_text.SetText("UI_Club_Member");
					club_member_element.club_member_info_group.SetActive(false);
				}
				else
				{
					club_member_element.line_group.SetActive(false);
					club_member_element.club_member_info_group.SetActive(true);
				}
			}
		}
		else if (grade_check.club_grade == EClubGrade.normal.ToString())
		{
			// For a normal member acount is forced to 0, so only row 0 is a header and 0 is what
			// the row receives.
			acount = 0;
			if (index == 0)
			{
				club_member_element.line_group.SetActive(true);
				club_member_element.line_text.SetText("UI_Club_Member");
				club_member_element.club_member_info_group.SetActive(false);
			}
			else
			{
				club_member_element.line_group.SetActive(false);
				club_member_element.club_member_info_group.SetActive(true);
			}
		}

		// Header rows are bound too; the element gets acount, its index and the viewer's own
		// ClubUserInfo.
		club_member_element.SetClubMemberElement(club_user_base_info[index], acount, index, grade_check);
	}

	/// <summary>
	/// Dispatches member row buttons by name. Reject and accept answer a join request, profile
	/// opens the user profile section, and grade up, grade down and kick ask for confirmation
	/// first. Each success rebuilds the list through OnClickMyClubMember.
	/// </summary>
	public void OnClickClubMemberListEntry(GameObject target, int index)
	{
		UIClubMemberElement click_element = target.GetComponent<UIClubMemberElement>();

		if (UICustomButton.current.name == "user_refuse_member_btn")
		{
			#region packet
			P_ClubJoinReject.Req Req = new P_ClubJoinReject.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			// The target comes from club_user_base_info, the same list the rows were bound from.
			Req.target_user_seq = club_user_base_info[index].user_seq;

			NetInterfaceApi.instance.ClubJoinReject(Req, delegate (P_ClubJoinReject.ResCallback res)
			{
				if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.ClubJoinReject:" + res.result);

					if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					OnClickMyClubMember();
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "user_add_member_btn")
		{
			#region packet
			P_ClubJoinAccept.Req Req = new P_ClubJoinAccept.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.target_user_seq = club_user_base_info[index].user_seq;

			NetInterfaceApi.instance.ClubJoinAccept(Req, delegate (P_ClubJoinAccept.ResCallback res)
			{
				if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.ClubJoinAccept:" + res.result);

					if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = res.result;
						// A failed accept also rebuilds the list once the error popup closes.
						error.Popup((ok) =>
						{
							OnClickMyClubMember();
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					OnClickMyClubMember();
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "user_profile_btn")
		{
			#region packet
			P_UserProfile.Req Req = new P_UserProfile.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.profile_user_seq = club_user_base_info[index].user_seq;

			NetInterfaceApi.instance.UserProfile(Req, delegate (P_UserProfile.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);

					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else {
					UI_top.instance.user_profile_info = Res.profile;
					UI_top.instance.friendReq = Res.friendReq;
					Close();
					UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement, null, true , false );
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "upgrade_member_btn")
		{
			Popup.TwoButton two_popup = new Popup.TwoButton();

			two_popup.Title = "UI_Club_GradeUP";
			two_popup.Message = "Sys_popup_clubMbr_promote";
			// The member's nickname fills the confirmation message.
			two_popup.S_First_Param = club_user_base_info[index].nickname;
			two_popup.FirstBtn_Txt = "UI_Confirm";
			two_popup.SecondBtn_Txt = "UI_Cancel";

			two_popup.Popup((ok) =>
			{
				if (ok)
				{
					// Saved when the user confirms and restored after OnClickMyClubMember rebuilds
					// the view, so the list keeps its offset.
					Vector3 save_grid = club_member_scroll_view_grid.localPosition;

					#region packet
					P_ChangeClubMemberGrade.Req Req = new P_ChangeClubMemberGrade.Req();
					Req.user_seq = GameInstance.instance.myInfo.user_seq;
					Req.target_user_seq = club_user_base_info[index].user_seq;
					// Grade up and grade down share P_ChangeClubMemberGrade and differ only in
					// change_type.
					Req.change_type = EChangeType.up.ToString();

					NetInterfaceApi.instance.ChangeClubMemberGrade(Req, delegate (P_ChangeClubMemberGrade.ResCallback res)
					{

						if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
						{
							print("#network# NetInterfaceApi.instance.ClubJoinAccept:" + res.result);

							if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
							{
								Popup.OneButton one_popup = new Popup.OneButton();
								one_popup.Title = "UI_VersionUpdate ";
								one_popup.Message = "Sys_popup_versionUpdate";
								one_popup.Monetary = null;
								one_popup.FirstBtn_Txt = "UI_Confirm";
								one_popup.Popup((ok1) =>
								{
									Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
								});
								PopupManager.Instance.Push(one_popup, true);
							}
							else {
								Popup.ErrorCode error = new Popup.ErrorCode();
								error.Error_code = res.result;
								error.Popup((error_ok) =>
								{
								});
								PopupManager.Instance.Push(error, true);
							}
						}
						else
						{
							OnClickMyClubMember();
							club_member_scroll_view_grid.localPosition = save_grid;
						}
					});
					#endregion
				}
			});

			PopupManager.Instance.Push(two_popup, true);
		}
		else if (UICustomButton.current.name == "downgrade_member_btn")
		{
			Popup.TwoButton two_popup = new Popup.TwoButton();

			two_popup.Title = "UI_Club_GradeDown";
			two_popup.Message = "Sys_popup_clubMbr_degrade";
			two_popup.S_First_Param = club_user_base_info[index].nickname;
			two_popup.FirstBtn_Txt = "UI_Confirm";
			two_popup.SecondBtn_Txt = "UI_Cancel";

			two_popup.Popup((ok) =>
				{
					if (ok)
					{
						Vector3 save_grid = club_member_scroll_view_grid.localPosition;

						#region packet
						P_ChangeClubMemberGrade.Req Req = new P_ChangeClubMemberGrade.Req();
						Req.user_seq = GameInstance.instance.myInfo.user_seq;
						Req.target_user_seq = club_user_base_info[index].user_seq;
						Req.change_type = EChangeType.down.ToString();

						NetInterfaceApi.instance.ChangeClubMemberGrade(Req, delegate (P_ChangeClubMemberGrade.ResCallback res)
						{

							if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
							{
								print("#network# NetInterfaceApi.instance.ClubJoinAccept:" + res.result);

								if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
								{
									Popup.OneButton one_popup = new Popup.OneButton();
									one_popup.Title = "UI_VersionUpdate ";
									one_popup.Message = "Sys_popup_versionUpdate";
									one_popup.Monetary = null;
									one_popup.FirstBtn_Txt = "UI_Confirm";
									one_popup.Popup((ok1) =>
									{
										Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
									});
									PopupManager.Instance.Push(one_popup, true);
								}
								else {
									Popup.ErrorCode error = new Popup.ErrorCode();
									error.Error_code = res.result;
									error.Popup((error_ok) =>
									{
									});
									PopupManager.Instance.Push(error, true);
								}
							}
							else
							{
								OnClickMyClubMember();

								club_member_scroll_view_grid.localPosition = save_grid;
							}
						});
						#endregion
					}
				});

			PopupManager.Instance.Push(two_popup, true);
		}
		else if (UICustomButton.current.name == "kick_member_btn")
		{
			Popup.TwoButton two_popup = new Popup.TwoButton();

			two_popup.Title = "UI_Club_Expulsion";
			two_popup.Message = "Sys_popup_clubMbr_ban";
			two_popup.S_First_Param = club_user_base_info[index].nickname;
			two_popup.FirstBtn_Txt = "UI_Confirm";
			two_popup.SecondBtn_Txt = "UI_Cancel";

			two_popup.Popup((ok) =>
			{
				if (ok)
				{
					Vector3 save_grid = club_member_scroll_view_grid.localPosition;

					#region Packet
					P_KickClubMember.Req Req = new P_KickClubMember.Req();
					Req.user_seq = GameInstance.instance.myInfo.user_seq;
					Req.target_user_seq = club_user_base_info[index].user_seq;

					NetInterfaceApi.instance.KickClubMember(Req, delegate (P_KickClubMember.ResCallback res)
					{
						if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
						{
							print("#network# NetInterfaceApi.instance.KickClubMember:" + res.result);

							if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
							{
								Popup.OneButton one_popup = new Popup.OneButton();
								one_popup.Title = "UI_VersionUpdate ";
								one_popup.Message = "Sys_popup_versionUpdate";
								one_popup.Monetary = null;
								one_popup.FirstBtn_Txt = "UI_Confirm";
								one_popup.Popup((ok1) =>
								{
									Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
								});
								PopupManager.Instance.Push(one_popup, true);
							}
							else {
								Popup.ErrorCode error = new Popup.ErrorCode();
								error.Error_code = res.result;
								error.Popup((error_ok) =>
								{
								});
								PopupManager.Instance.Push(error, true);
							}
						}
						else
						{
							OnClickMyClubMember();

							club_member_scroll_view_grid.localPosition = save_grid;
						}
					});
					#endregion
				}
			});
			PopupManager.Instance.Push(two_popup, true);
		}

	}
	#endregion

	#endregion
	#region club_friends
	/// <summary>
	/// Header or friend layout for each row of myFriends. acount is res_friends.Count + 1, the
	/// friends header's index when requests exist. Example: 2 requests give acount 3, so rows 0 and
	/// 3 are headers. With no requests the friends header is row 0, yet acount is 1 and is still
	/// passed to each row.
	/// </summary>
	public void OnUpdateFriendsListEntry(GameObject target, int index)
	{
		UIFriendsElement user_info = target.GetComponent<UIFriendsElement>();
		int acount = GameInstance.instance.mySocialInfo.res_friends.Count + 1;

		if (GameInstance.instance.mySocialInfo.res_friends.Count > 0)
		{
			if (index == 0)
			{
				user_info.line_group.SetActive(true);
				user_info.line_text.SetText("UI_Club_Rcv_Req");
				user_info.friends_info_group.SetActive(false);
			}
			else if (index == acount)
			{
				user_info.line_group.SetActive(true);
				user_info.line_text.SetText("UI_SocialCtg_Friends");
				user_info.friends_info_group.SetActive(false);

				// The marker is moved beside the friends header: x 750 and 50 below the header
				// row's y.
				edit_img.transform.localPosition = new Vector3(750f, user_info.transform.localPosition.y - 50f, 0f);
			}
			else
			{
				user_info.line_group.SetActive(false);
				user_info.friends_info_group.SetActive(true);
			}
		}
		else if (GameInstance.instance.mySocialInfo.res_friends.Count <= 0)
		{
			if (index == 0)
			{
				user_info.line_group.SetActive(true);
				user_info.line_text.SetText("UI_SocialCtg_Friends");
				user_info.friends_info_group.SetActive(false);

				edit_img.transform.localPosition = new Vector3(750f, user_info.transform.localPosition.y - 50f, 0f);
			}
			else
			{
				user_info.line_group.SetActive(false);
				user_info.friends_info_group.SetActive(true);
			}
		}
		user_info.SetFriendsElement(myFriends[index], acount, index);
	}

	/// <summary>
	/// Dispatches friends row buttons by name: profile, accept or reject a request, or tick a row
	/// for deletion in edit mode.
	/// </summary>
	public void OnClickFriendsListEntry(GameObject target, int index)
	{
		UIFriendsElement _element = target.GetComponent<UIFriendsElement>();

		if (UICustomButton.current.name == "user_profile_btn")
		{
			#region packet
			P_UserProfile.Req Req = new P_UserProfile.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.profile_user_seq = myFriends[index].user_seq;

			NetInterfaceApi.instance.UserProfile(Req, delegate (P_UserProfile.ResCallback Res)
			{
				if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);

					if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = Res.result;
						error.Popup((ok) =>
						{
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else {
					UI_top.instance.user_profile_info = Res.profile;
					UI_top.instance.friendReq = Res.friendReq;
					Close();
					// Edit mode is reset before the profile section opens.
					edit_click_check = false;
					edit_btn.sprite = green_sprite;
					social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
					social_edit_friends_select.sprite = social_edit_off_circle;
					save_remove_friends.Clear();
					UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement, null, true , false );
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "user_add_member_btn")
		{
			Vector3 save_grid_position = grid.localPosition;

			#region Packet
			P_FriendAccept.Req Req = new P_FriendAccept.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.target_user_seq = myFriends[index].user_seq;

			NetInterfaceApi.instance.FriendAccept(Req, delegate (P_FriendAccept.ResCallback res)
			{
				if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.FriendAccept:" + res.result);

					if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = res.result;
						error.Popup((ok) =>
						{
							OnClickFriends();
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					// Rebuilt inline from mySocialInfo as it stands after the reply, the same way
					// OnClickFriends builds it.
					myFriends.Clear();

					if (GameInstance.instance.mySocialInfo.res_friends.Count > 0)
					{
						myFriends.Add(new Network.Packet.FriendInfo());

						myFriends.AddRange(GameInstance.instance.mySocialInfo.res_friends);
					}

					if (GameInstance.instance.mySocialInfo.my_friends.Count > 0)
					{
						myFriends.Add(new Network.Packet.FriendInfo());

						myFriends.AddRange(GameInstance.instance.mySocialInfo.my_friends);
					}

					this.friends_scroll_view.Init(myFriends.Count, OnUpdateFriendsListEntry, OnClickFriendsListEntry, () => { });

					grid.localPosition = save_grid_position;
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "user_refuse_member_btn")
		{
			Vector3 save_grid_position = grid.localPosition;

			#region packet
			P_FriendReject.Req Req = new P_FriendReject.Req();
			Req.user_seq = GameInstance.instance.myInfo.user_seq;
			Req.target_user_seq = myFriends[index].user_seq;

			NetInterfaceApi.instance.FriendReject(Req, delegate (P_FriendReject.ResCallback res)
			{
				if (res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
				{
					print("#network# NetInterfaceApi.instance.FriendReject:" + res.result);

					if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
					{
						Popup.OneButton one_popup = new Popup.OneButton();
						one_popup.Title = "UI_VersionUpdate ";
						one_popup.Message = "Sys_popup_versionUpdate";
						one_popup.Monetary = null;
						one_popup.FirstBtn_Txt = "UI_Confirm";
						one_popup.Popup((ok1) =>
						{
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
						});
						PopupManager.Instance.Push(one_popup, true);
					}
					else {
						Popup.ErrorCode error = new Popup.ErrorCode();
						error.Error_code = res.result;
						error.Popup((ok) =>
						{
							OnClickFriends();
						});
						PopupManager.Instance.Push(error, true);
					}
				}
				else
				{
					myFriends.Clear();

					if (GameInstance.instance.mySocialInfo.res_friends.Count > 0)
					{
						myFriends.Add(new Network.Packet.FriendInfo());

						myFriends.AddRange(GameInstance.instance.mySocialInfo.res_friends);
					}

					if (GameInstance.instance.mySocialInfo.my_friends.Count > 0)
					{
						myFriends.Add(new Network.Packet.FriendInfo());

						myFriends.AddRange(GameInstance.instance.mySocialInfo.my_friends);
					}

					this.friends_scroll_view.Init(myFriends.Count, OnUpdateFriendsListEntry, OnClickFriendsListEntry, () => { });

					grid.localPosition = save_grid_position;
				}
			});
			#endregion
		}
		else if (UICustomButton.current.name == "edit_check_btn")
		{
			// The grayscale material marks an unticked row; removing it ticks the row and adds it
			// to save_remove_friends, and setting it again unticks the row and removes it.
			if (_element.edit_check_btn.GetComponent<Image>().material == UILobby.instance.grayScale)
			{
				_element.edit_check_btn.GetComponent<Image>().material = null;
				if (!save_remove_friends.Contains(_element))
				{
					save_remove_friends.Add(_element);
				}
			}
			else
			{
				_element.edit_check_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
				if (save_remove_friends.Contains(_element))
				{
					save_remove_friends.Remove(_element);
				}
			}
		}
	}

	/// <summary>
	/// Toggles friends edit mode. Turning it on slides the knob and shows the on circle; turning it
	/// off with ticked rows asks for confirmation and then deletes those friends. Either way the
	/// list is redrawn through OnClickFriends right away, before any popup is answered.
	/// </summary>
	public void OnClickEditBtn()
	{
		Vector3 save_grid_position = grid.localPosition;

		edit_click_check = !edit_click_check;
		if (edit_click_check)
		{
			edit_btn.sprite = red_sprite;

			// Tweens the knob's x from where it is to the on position; if the knob becomes
			// inactive mid-tween it is placed at the off position instead.
			EANumberTween tween = EANumberTween.Start(social_edit_friends_select.transform.localPosition.x, social_edit_friends_on_position.localPosition.x, 0.3f, 0.3f);
			tween.onUpdate = delegate (EANumberTween.Event e)
			{
				if (social_edit_friends_select.gameObject.activeInHierarchy)
				{
					social_edit_friends_select.transform.localPosition = new Vector2(e.number, 0f);
				}
				else {
					social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
				}
			};
			social_edit_friends_select.sprite = social_edit_on_circle;
		}
		else
		{
			if (save_remove_friends.Count > 0)
			{
				Popup.TwoButton two_popup = new Popup.TwoButton();

				two_popup.Title = "UI_Delete";
				two_popup.Message = "Sys_popup_unfrnd";
				two_popup.FirstBtn_Txt = "UI_Confirm";
				two_popup.SecondBtn_Txt = "UI_Cancel";

				// Either answer resets the toggle look; edit_click_check is already false at this
				// point.
				two_popup.Popup((ok) =>
				{
					edit_btn.sprite = green_sprite;
					social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
					social_edit_friends_select.sprite = social_edit_off_circle;

					if (ok)
					{
						#region packet
						P_DeleteFriends.Req Req = new P_DeleteFriends.Req();
						Req.user_seq = GameInstance.instance.myInfo.user_seq;
						for (int i = 0; i < save_remove_friends.Count; i++)
						{
							// Precondition: each ticked row's friends_user_seq is in my_friends;
							// Find returns null otherwise and reading user_seq throws.
							Req.delete_list.Add(GameInstance.instance.mySocialInfo.my_friends.Find(x => x.user_seq.Equals(save_remove_friends[i].friends_user_seq)).user_seq);
						}

						NetInterfaceApi.instance.DeleteFriends(Req, delegate (P_DeleteFriends.ResCallback Res)
						{
							if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
							{
								print("#network# NetInterfaceApi.instance.DeleteFriends:" + Res.result);

								if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
								{
									Popup.OneButton one_popup = new Popup.OneButton();
									one_popup.Title = "UI_VersionUpdate ";
									one_popup.Message = "Sys_popup_versionUpdate";
									one_popup.Monetary = null;
									one_popup.FirstBtn_Txt = "UI_Confirm";
									one_popup.Popup((ok1) =>
									{
										Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
									});
									PopupManager.Instance.Push(one_popup, true);
								}
								else {
									Popup.ErrorCode error = new Popup.ErrorCode();
									error.Error_code = Res.result;
									error.Popup((error_ok) =>
									{
									});
									PopupManager.Instance.Push(error, true);
								}
							}
							else
							{
								myFriends.Clear();
								save_remove_friends.Clear();

								if (GameInstance.instance.mySocialInfo.res_friends.Count > 0)
								{
									myFriends.Add(new Network.Packet.FriendInfo());

									myFriends.AddRange(GameInstance.instance.mySocialInfo.res_friends);
								}

								if (GameInstance.instance.mySocialInfo.my_friends.Count > 0)
								{
									myFriends.Add(new Network.Packet.FriendInfo());

									myFriends.AddRange(GameInstance.instance.mySocialInfo.my_friends);
								}

								this.friends_scroll_view.Init(myFriends.Count, OnUpdateFriendsListEntry, OnClickFriendsListEntry, () => { });
								grid.localPosition = save_grid_position;
							}
						});
						#endregion
					}
					else
					{
						// Cancel drops the ticks and redraws the list.
						save_remove_friends.Clear();
						myFriends.Clear();
						OnClickFriends();
						grid.localPosition = save_grid_position;
					}
				});

				PopupManager.Instance.Push(two_popup, true);
			}
			else
			{
				edit_btn.sprite = green_sprite;
				social_edit_friends_select.transform.localPosition = social_edit_friends_off_position.localPosition;
				social_edit_friends_select.sprite = social_edit_off_circle;
			}
		}
		// Runs right after the popup is pushed, so this redraw happens before the user answers it.
		OnClickFriends();
		grid.localPosition = save_grid_position;
	}
	#endregion

	#region club_create

	#region jointype & icon & create btn
	/// <summary>
	/// Create-form version of OnClickEditClubJoinType with the same cycle; since the form opens on
	/// "default" with the Free label, the first tap moves to accept.
	/// </summary>
	public void OnClickChangeJoinType()
	{
		string s_free = "UI_JoinType_Free";
		string s_accept = "UI_JoinType_Accept";

		if (change_join_type.Equals("default"))
		{
			club_join_type.SetText(s_accept);
			change_join_type = "accept";
		}
		else if (change_join_type.Equals("free"))
		{
			club_join_type.SetText(s_accept);
			change_join_type = "accept";
		}
		else if (change_join_type.Equals("accept"))
		{
			club_join_type.SetText(s_free);
			change_join_type = "free";
		}
	}

	public void OnCancelChangeClubIconPopup()
	{
		this.club_icon_popup.SetActive(false);
		click_club_icon_index = -1;
	}
	/// <summary>
	/// Applies the picked icon to the create form (sprite and id) or to profile edit (sprite and
	/// club_edit_click_icon_num), as isCreateClub says. With nothing picked the picker stays open.
	/// </summary>
	public void OnOkChangeClubIconPopup()
	{
		if (isCreateClub)
		{
			if (this.click_club_icon_index != -1)
			{
				this.club_create_icon.sprite =
					(Sprite)Resources.Load(this.club_icon_data[this.click_club_icon_index].icon_res, typeof(Sprite));
				club_create_icon_id = club_icon_data[click_club_icon_index].club_icon_id;
				club_icon_popup.SetActive(false);
				click_club_icon_index = -1;
			}
		}
		else {
			if (this.click_club_icon_index != -1)
			{
				// Only the index is kept here; OnClickClubEditApplyBtn turns it into an icon id.
				club_edit_click_icon_num = click_club_icon_index;

				club_profile_icon.sprite =
					(Sprite)Resources.Load(this.club_icon_data[this.click_club_icon_index].icon_res, typeof(Sprite));

				this.club_icon_popup.SetActive(false);
				this.click_club_icon_index = -1;
			}
		}
	}
	/// <summary>
	/// Create-form entry to the same icon picker that OnClickEditClubIcon opens.
	/// </summary>
	public void OnClickChangeClubIconBtn()
	{
		this.club_icon_popup.SetActive(true);
		this.club_icon_scroll_view.Init(this.club_icon_data.Length, OnUpdateClubIconListEntry, OnClickClubIconListEntry, () => { });
	}
	/// <summary>
	/// Validates and buys a club, in this order: ban words in the name, empty name, then price
	/// against the player's balance. Only when all pass is a confirmation shown, and only a
	/// confirmed popup sends CreateClub.
	/// </summary>
	public void OnClickClubCreateBtn()
	{
		Sprite monetary_sprite = null;
		int player_monetary = 0;
		string monetary_transform_txt = null;
		// A currency other than gold or cash leaves player_monetary at 0, so any positive price
		// leads to the shortage popup.
		if (shop_data.currency == EShopCurrency.gold.ToString())
		{
			monetary_sprite = SettingResources.rewardMonetary_gold;
			player_monetary = UI_top.instance.totalGold;
			monetary_transform_txt = "gold_name";
		}
		else if (shop_data.currency == EShopCurrency.cash.ToString())
		{
			monetary_sprite = SettingResources.rewardMonetary_cash;
			player_monetary = UI_top.instance.totalCash;
			monetary_transform_txt = "cash_name";
		}

		Data_BadwordInfo[] StringBadword = DataManager.Instance.GetDataTable<Data_BadwordInfo>();
		for (int j = 0; j < StringBadword.Length; j++)
		{
			if (club_create_name.text.Contains(StringBadword[j].word))
			{
				Popup.ErrorCode error = new Popup.ErrorCode();
				error.Error_code = ENET_ERRORCODE.EC_NICK_BAN;
				error.Popup((ok) =>
				{
				});
				PopupManager.Instance.Push(error, true);
				return;
			}
		}

		if (string.IsNullOrEmpty(club_create_name.text))
		{
			Popup.NoButton nobutton = new Popup.NoButton();
			nobutton.Message = "Sys_popup_noName";
			nobutton.Popup((ok) =>
			{
			});
			// The empty-name notice is pushed only when no other dialog is current.
			if (!PopupManager.Instance._currentDialog)
			{
				PopupManager.Instance.Push(nobutton, true);
			}
		}
		else if (shop_data.price > player_monetary)
		{
			#region packet
			Popup.ShortageMonetary shortage_popup = new Popup.ShortageMonetary();
			shortage_popup.Title = "Sys_popup_Lackmoney_title";
			shortage_popup.Title_Param = monetary_transform_txt;
			shortage_popup.Message = "Sys_popup_Lackmoney";
			// Example: a price of 500 with 320 held shows 180 missing, the gauge at 320 of 500 and
			// the text "320 / 500".
			shortage_popup.S_First_Param = (shop_data.price-player_monetary).ToString();
			shortage_popup.S_Second_Param = monetary_transform_txt;

			shortage_popup.Gage_MaxValue = shop_data.price;
			shortage_popup.Gage_Value = player_monetary;
			shortage_popup.Qty = player_monetary + " / " + shop_data.price;
			shortage_popup.FirstBtn_Txt = "UI_Confirm";
			shortage_popup.SecondBtn_Txt = "UI_gotoShop";
			shortage_popup.Monetary_Sprite = monetary_sprite;
			shortage_popup.MonetaryKind = shop_data.currency;

			shortage_popup.Popup((ok) =>
			{
			});

			PopupManager.Instance.Push(shortage_popup, true);
			#endregion
		}
		else
		{
			#region packet
			Popup.InfoElement infoelement = new Popup.InfoElement();
			infoelement.Title = shop_data.name_code;
			infoelement.Message = "Sys_popup_clubbuild";
			infoelement.BG_Out = null;
			infoelement.BG_In = null;
			infoelement.Icon = default_club_icon.sprite;
			infoelement.FirstBtn_Txt = "UI_Confirm";
			infoelement.Inc_value = 0.4f;

			infoelement.Popup((ok) =>
			{
				if (ok)
				{
					// Gold and cash are read into UI_top before the purchase and passed back to
					// SettingMonetary after success.
					UI_top.instance.pre_gold = UI_top.instance.SettingGold();
					UI_top.instance.pre_cash = UI_top.instance.SettingCash();

					#region packet
					P_CreateClub.Req Req = new P_CreateClub.Req();
					Req.user_seq = GameInstance.instance.myInfo.user_seq;
					Req.club_nick = club_create_name.text;

					// An untouched toggle is sent as "free", matching the Free label the form
					// opened with; change_join_type keeps "free" afterwards.
					if (change_join_type == "default")
					{
						change_join_type = "free";
						Req.join_type = change_join_type;
					}
					else {
						Req.join_type = change_join_type;
					}
					Req.club_memo = club_memo.text;
					Req.club_icon_id = club_create_icon_id;

					NetInterfaceApi.instance.CreateClub(Req, delegate (P_CreateClub.ResCallback Res)
					{
						if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
						{
							print("#network# NetInterfaceApi.instance.CreateClub:" + Res.result);

							if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
							{
								Popup.OneButton one_popup = new Popup.OneButton();
								one_popup.Title = "UI_VersionUpdate ";
								one_popup.Message = "Sys_popup_versionUpdate";
								one_popup.Monetary = null;
								one_popup.FirstBtn_Txt = "UI_Confirm";
								one_popup.Popup((ok1) =>
								{
									Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
								});
								PopupManager.Instance.Push(one_popup, true);
							}
							else {
								Popup.ErrorCode error = new Popup.ErrorCode();
								error.Error_code = Res.result;
								error.Popup((error_ok) =>
								{
								});
								PopupManager.Instance.Push(error, true);
							}
						}
						else
						{
							// Success switches to the joined layout and the my club tab and clears
							// the name field.
							club_join_check = true;

							buttons[0].button.gameObject.SetActive(!club_join_check);
							buttons[1].button.gameObject.SetActive(!club_join_check);
							buttons[4].button.gameObject.SetActive(club_join_check);
							buttons[5].button.gameObject.SetActive(club_join_check);

							SettingClubProfile();
							Show(4);
							club_create_inputField.text = string.Empty;

							UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
						}
					});
					#endregion
				}
			});

			PopupManager.Instance.Push(infoelement, true);
			#endregion
		}
	}
	#endregion

	#region withdraw & dropClub
	/// <summary>
	/// After confirmation sends WithdrawClub; on success shows the quit notice when no dialog is
	/// current, then derives the layout from club_state as it stands after the call, with the same
	/// mapping as in OnInit, and shows tab 0 or 4.
	/// </summary>
	public void OnClickWithdrawClub()
	{
		Popup.TwoButton two_popup = new Popup.TwoButton();

		two_popup.Title = "UI_Quit";
		two_popup.Message = "Sys_popup_clubQuit";
		two_popup.FirstBtn_Txt = "UI_Confirm";
		two_popup.SecondBtn_Txt = "UI_Cancel";

		two_popup.Popup((ok) =>
		{
			if (ok)
			{
				#region packet
				P_WithdrawClub.Req Req = new P_WithdrawClub.Req();
				Req.user_seq = GameInstance.instance.myInfo.user_seq;
				Req.club_tag = GameInstance.instance.mySocialInfo.my_club.club_tag;

				NetInterfaceApi.instance.WithdrawClub(Req, delegate (P_WithdrawClub.ResCallback Res)
				{
					if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
					{
						print("#network# NetInterfaceApi.instance.WithdrawClub:" + Res.result);

						if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
						{
							Popup.OneButton one_popup = new Popup.OneButton();
							one_popup.Title = "UI_VersionUpdate ";
							one_popup.Message = "Sys_popup_versionUpdate";
							one_popup.Monetary = null;
							one_popup.FirstBtn_Txt = "UI_Confirm";
							one_popup.Popup((ok1) =>
							{
								Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
							});
							PopupManager.Instance.Push(one_popup, true);
						}
						else {
							Popup.ErrorCode error = new Popup.ErrorCode();
							error.Error_code = Res.result;
							error.Popup((error_ok) =>
							{
							});
							PopupManager.Instance.Push(error, true);
						}
					}
					else
					{
						Popup.NoButton nobutton = new Popup.NoButton();
						nobutton.Message = "Sys_popup_clubQuitAlarm";
						nobutton.Popup((alarm_ok) =>
						{
						});
						if (!PopupManager.Instance._currentDialog)
						{
							PopupManager.Instance.Push(nobutton, true);
						}
						if (GameInstance.instance.mySocialInfo.club_state == 0)
						{ // default
							club_join_check = false;
						}
						else if (GameInstance.instance.mySocialInfo.club_state == 1)
						{ // pedding
							club_join_check = false;
						}
						else if (GameInstance.instance.mySocialInfo.club_state == 2)
						{ // join
							club_join_check = true;
						}

						buttons[0].button.gameObject.SetActive(!club_join_check);
						buttons[1].button.gameObject.SetActive(!club_join_check);
						buttons[4].button.gameObject.SetActive(club_join_check);
						buttons[5].button.gameObject.SetActive(club_join_check);

						if (!club_join_check)
						{
							Show(0);
						}
						else
						{
							Show(4);
						}
					}
				});
				#endregion
			}
		});

		PopupManager.Instance.Push(two_popup, true);
	}

	/// <summary>
	/// Dismantle counterpart of OnClickWithdrawClub with the same confirmation, notice and layout
	/// steps; its request carries no club tag.
	/// </summary>
	public void OnClickDropClub()
	{
		Popup.TwoButton two_popup = new Popup.TwoButton();

		two_popup.Title = "UI_Disband";
		two_popup.Message = "Sys_popup_clubDisband";
		two_popup.FirstBtn_Txt = "UI_Confirm";
		two_popup.SecondBtn_Txt = "UI_Cancel";

		two_popup.Popup((ok) =>
		{
			if (ok)
			{
				#region packet
				P_DropClub.Req Req = new P_DropClub.Req();
				Req.user_seq = GameInstance.instance.myInfo.user_seq;

				NetInterfaceApi.instance.DropClub(Req, delegate (P_DropClub.ResCallback Res)
				{
					if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
					{
						print("#network# NetInterfaceApi.instance.DropClub:" + Res.result);

						if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
						{
							Popup.OneButton one_popup = new Popup.OneButton();
							one_popup.Title = "UI_VersionUpdate ";
							one_popup.Message = "Sys_popup_versionUpdate";
							one_popup.Monetary = null;
							one_popup.FirstBtn_Txt = "UI_Confirm";
							one_popup.Popup((ok1) =>
							{
								Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
							});
							PopupManager.Instance.Push(one_popup, true);
						}
						else {
							Popup.ErrorCode error = new Popup.ErrorCode();
							error.Error_code = Res.result;
							error.Popup((error_ok) =>
							{
							});
							PopupManager.Instance.Push(error, true);
						}
					}
					else
					{
						Popup.NoButton nobutton = new Popup.NoButton();
						nobutton.Message = "Sys_popup_clubDisbandAlarm";
						nobutton.Popup((alarm_ok) =>
						{
						});
						if (!PopupManager.Instance._currentDialog)
						{
							PopupManager.Instance.Push(nobutton, true);
						}
						if (GameInstance.instance.mySocialInfo.club_state == 0)
						{ // default
							club_join_check = false;
						}
						else if (GameInstance.instance.mySocialInfo.club_state == 1)
						{ // pedding
							club_join_check = false;
						}
						else if (GameInstance.instance.mySocialInfo.club_state == 2)
						{ // join
							club_join_check = true;
						}

						buttons[0].button.gameObject.SetActive(!club_join_check);
						buttons[1].button.gameObject.SetActive(!club_join_check);
						buttons[4].button.gameObject.SetActive(club_join_check);
						buttons[5].button.gameObject.SetActive(club_join_check);

						if (!club_join_check)
						{
							Show(0);
						}
						else
						{
							Show(4);
						}
					}
				});
				#endregion
			}
		});

		PopupManager.Instance.Push(two_popup, true);
	}
	#endregion

	#region changeClubMaster
	/// <summary>
	/// Opens the hand-over popup with no selection. Candidates are my_club_users without the master
	/// grade, rebuilt with FindAll here, in the row binder and in the OK handler, so their order
	/// has to stay the same while the popup is open.
	/// </summary>
	public void OnClickChangeClubMaster()
	{
		save_index = -1;
		this.club_change_master_popup.SetActive(true);
		int acount = GameInstance.instance.mySocialInfo.my_club_users.FindAll(x => x.club_grade != EClubGrade.master.ToString()).Count;
		this.club_change_master_scroll_view.Init(acount, OnUpdateChangeClubMasterListEntry, OnClickChangeClubMasterListEntry, () => { });
	}

	/// <summary>
	/// Binds the index-th candidate and, when a selection exists, shows the highlight only on the
	/// row at save_index.
	/// </summary>
	public void OnUpdateChangeClubMasterListEntry(GameObject target, int index)
	{
		UIClubChangeMasterElement click_element = target.GetComponent<UIClubChangeMasterElement>();

		click_element.SetClubChangMaster(GameInstance.instance.mySocialInfo.my_club_users.FindAll(x => x.club_grade != EClubGrade.master.ToString())[index]);

		if (save_index != -1)
		{
			if (index == save_index)
			{
				click_element.club_user_select.SetActive(true);
			}
			else {
				click_element.club_user_select.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Clears the highlight of the row saved earlier, then selects the clicked row and records it
	/// in save_index and save_element.
	/// </summary>
	public void OnClickChangeClubMasterListEntry(GameObject target, int index)
	{
		UIClubChangeMasterElement click_element = target.GetComponent<UIClubChangeMasterElement>();

		if (save_index != -1)
		{
			if (save_element != null)
			{
				save_element.club_user_select.SetActive(false);
			}
		}

		if (click_element.club_user_select.activeInHierarchy)
		{
			save_index = -1;
			click_element.club_user_select.SetActive(false);
		}
		else {
			save_index = index;
			save_element = click_element;
			click_element.club_user_select.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the popup and, if a candidate was chosen, sends ChangeClubMaster for it; success
	/// rebuilds the member tab. save_index isn't reset here; OnClickChangeClubMaster resets it when
	/// the popup opens again.
	/// </summary>
	public void OnOkChangeClubMasterPopup()
	{
		this.club_change_master_popup.SetActive(false);

		if (save_element != null)
		{
			save_element.club_user_select.SetActive(false);
		}

		if (save_index == -1)
		{
			return;
		}

		ClubUserInfo target_user = GameInstance.instance.mySocialInfo.my_club_users.FindAll(x => x.club_grade != EClubGrade.master.ToString())[save_index];

		P_ChangeClubMaster.Req Req = new P_ChangeClubMaster.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;
		Req.target_user_seq = target_user.user_seq;

		NetInterfaceApi.instance.ChangeClubMaster(Req, delegate (P_ChangeClubMaster.ResCallback Res)
		{

			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ChangeClubMaster:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				OnClickMyClubMember();
			}
		});
	}

	/// <summary>
	/// Clears the selection only when a row was recorded.
	/// </summary>
	public void OnCancelChangeClubMasterPopup()
	{
		this.club_change_master_popup.SetActive(false);

		if (save_element != null)
		{
			save_index = -1;
			save_element.club_user_select.SetActive(false);
			save_element = null;
		}
	}
	#endregion
	#endregion

	#region club_searchBtn

	/// <summary>
	/// Searches users or clubs by the typed name, chosen by clubOruser_check; empty text is refused
	/// with EC_NICK_LENGH. Success switches that list's row source to the results (check value 1),
	/// binds the list again and empties the input.
	/// </summary>
	public void OnClickSearchbtn()
	{

		if (string.IsNullOrEmpty(clubOruser_nick.text))
		{
			Popup.ErrorCode error = new Popup.ErrorCode();
			error.Error_code = ENET_ERRORCODE.EC_NICK_LENGH;
			error.Popup((ok) =>
			{
			});
			PopupManager.Instance.Push(error, true);
		}
		else
		{
			if (clubOruser_check)
			{
				#region userSerach
				P_SearchFriend.Req Req = new P_SearchFriend.Req();
				Req.user_seq = GameInstance.instance.myInfo.user_seq;
				Req.search_name = clubOruser_nick.text;

				NetInterfaceApi.instance.SearchFriend(Req, delegate (P_SearchFriend.ResCallback Res)
				{
					if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
					{
						print("#network# NetInterfaceApi.instance.SearchFriend:" + Res.result);

						if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
						{
							Popup.OneButton one_popup = new Popup.OneButton();
							one_popup.Title = "UI_VersionUpdate ";
							one_popup.Message = "Sys_popup_versionUpdate";
							one_popup.Monetary = null;
							one_popup.FirstBtn_Txt = "UI_Confirm";
							one_popup.Popup((ok1) =>
							{
								Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
							});
							PopupManager.Instance.Push(one_popup, true);
						}
						else {
							Popup.ErrorCode error = new Popup.ErrorCode();
							error.Error_code = Res.result;
							error.Popup((ok) =>
							{
							});
							PopupManager.Instance.Push(error, true);
						}
					}
					else
					{
						search_user_check = 1;

						search_friend = Res.search_friends;

						this.user_search_scroll_view.Init(search_friend.Count, OnUpdateUserSearchListEntry, OnClickUserSearchListEntry, () => { });

						frinedOrclub_search_inputfield.text = string.Empty;
					}
				});
				#endregion
			}
			else
			{
				#region club_search
				P_SearchClub.Req Req = new P_SearchClub.Req();
				Req.user_seq = GameInstance.instance.myInfo.user_seq;
				Req.search_name = clubOruser_nick.text;

				NetInterfaceApi.instance.SearchClub(Req, delegate (P_SearchClub.ResCallback Res)
				{
					if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
					{
						print("#network# NetInterfaceApi.instance.SearchClub:" + Res.result);

						if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
						{
							Popup.OneButton one_popup = new Popup.OneButton();
							one_popup.Title = "UI_VersionUpdate ";
							one_popup.Message = "Sys_popup_versionUpdate";
							one_popup.Monetary = null;
							one_popup.FirstBtn_Txt = "UI_Confirm";
							one_popup.Popup((ok1) =>
							{
								Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
							});
							PopupManager.Instance.Push(one_popup, true);
						}
						else {
							Popup.ErrorCode error = new Popup.ErrorCode();
							error.Error_code = Res.result;
							error.Popup((ok) =>
							{
							});
							PopupManager.Instance.Push(error, true);
						}
					}
					else
					{
						search_club_check = 1;

						this.search_club = Res.search_club;

						this.club_search_scroll_view.Init(search_club.Count, OnUpdateClubSearchListEntry, OnClickClubSearchListEntry, () => { });

						frinedOrclub_search_inputfield.text = string.Empty;
					}
				});
				#endregion
			}
		}
	}
	#endregion

	#region editIcon
	/// <summary>
	/// Highlights the row whose index equals click_club_icon_index, so reused rows show the current
	/// pick.
	/// </summary>
	public void OnUpdateClubIconListEntry(GameObject target, int index)
	{
		UIClubIconElement click_element = target.GetComponent<UIClubIconElement>();

		click_element.SetClubIconElement(club_icon_data[index]);

		if(index == click_club_icon_index)
		{
			click_element.club_icon_select.gameObject.SetActive(true);
		}
		else {
			click_element.club_icon_select.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Highlights the clicked icon, clears the highlight on the row recorded before, and records
	/// the index that OK applies.
	/// </summary>
	public void OnClickClubIconListEntry(GameObject target, int index)
	{
		UIClubIconElement click_element = target.GetComponent<UIClubIconElement>();

		click_element.club_icon_select.gameObject.SetActive(true);

		if(pre_club_icon_element != null)
		{
			pre_club_icon_element.club_icon_select.gameObject.SetActive(false);
		}
		pre_club_icon_element = click_element;
		click_club_icon_index = index;
	}
	#endregion

	#region club_chat

	/// <summary>
	/// Binds the row to chat_data[index].
	/// </summary>
	public void OnUpdateClubChatListEntry(GameObject target, int index)
	{
		UIClubChatElement chat_element = target.GetComponent<UIClubChatElement>();

		chat_element.SettingChat(GameInstance.instance.mySocialInfo.chat_data[index]);
	}

	public void OnClickClubChatListEntry(GameObject target, int index)
	{
		UIClubChatElement chat_element = target.GetComponent<UIClubChatElement>();
	}
	#endregion

	#region section Move
	/// <summary>
	/// Fades out for 0.5 s, closes this section without a result and opens team management; when
	/// that section returns a result with a non-empty char_id, character management opens for that
	/// character.
	/// </summary>
	public void OnClickCharSection()
	{
		EffectScreenController.instance.StartFadeOut( 0.5f , () =>
		{
			NoResultClose();
			UIManager.instance.ActiveUi( UiId.UISectionTeamManagement , null , true, false ).SetResultCb<UISectionTeamUiResult>(  ( UISectionTeamUiResult r ) =>
			{
				if(!string.IsNullOrEmpty(r.char_id))
				{
					UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true , false );
				}
			});
		});
	}

	public void OnClickShopSection()
	{
		NoResultClose();
		UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true, false);
	}

	/// <summary>
	/// stay Click  LobbyButton
	/// </summary>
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

	/// <summary>
	/// Swaps menu_sfx to the other clip and plays it; the clip left in place is what OnDisableUI
	/// checks.
	/// </summary>
	public void OnClickMenuBtn()
	{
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

	/// <summary>
	/// Same fade and close as OnClickCharSection, then opens the main section.
	/// </summary>
	public void OnClickLobbyBtn()
	{
		EffectScreenController.instance.StartFadeOut( 0.5f , () =>
		{
			NoResultClose();
			UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true, false );
		});
	}
	#endregion

	#region Chat

	/// <summary>
	/// Prepares the chat area of the my club tab: chat button enabled with no material, input field
	/// hidden, then a full chat reload.
	/// </summary>
	public void SettingMyChat()
	{
		chat_btn.GetComponent<Image>().material = null;
		chat_btn.enabled = true;

		chat_inputField.gameObject.SetActive(false);

		SettingChat();
	}

	/// <summary>
	/// Loads chat from the start: chat_data is emptied before ChatList is sent with start_idx 0.
	/// The reply object isn't read; on success the view is rebuilt from chat_data.
	/// </summary>
	public void SettingChat()
	{
		#region packet
		P_ChatList.Req Req = new P_ChatList.Req();
		Req.user_seq = GameInstance.instance.myInfo.user_seq;
		Req.club_tag = GameInstance.instance.mySocialInfo.my_club.club_tag;
		Req.start_idx = 0;

		GameInstance.instance.mySocialInfo.chat_data.Clear();

		NetInterfaceApi.instance.ChatList(Req, delegate (P_ChatList.ResCallback Res)
		{
			if (Res.result != ENET_ERRORCODE.ENUM_ERR_CODE)
			{
				print("#network# NetInterfaceApi.instance.ChatList:" + Res.result);

				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton one_popup = new Popup.OneButton();
					one_popup.Title = "UI_VersionUpdate ";
					one_popup.Message = "Sys_popup_versionUpdate";
					one_popup.Monetary = null;
					one_popup.FirstBtn_Txt = "UI_Confirm";
					one_popup.Popup((ok1) =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clubgame");
					});
					PopupManager.Instance.Push(one_popup, true);
				}
				else {
					Popup.ErrorCode error = new Popup.ErrorCode();
					error.Error_code = Res.result;
					error.Popup((ok) =>
					{
					});
					PopupManager.Instance.Push(error, true);
				}
			}
			else
			{
				int start_count = 0;

				if (GameInstance.instance.mySocialInfo.chat_data.Count >= 4)
				{
					start_count = GameInstance.instance.mySocialInfo.chat_data.Count - 4;
				}

				club_chat_scroll_view.Init( RectTransformEx.getSize( club_chat_grid.GetComponent<RectTransform>() ).y , false );
			}
		});

		#endregion
	}

	/// <summary>
	/// Rebuilds the chat view from chat_data as it stands, with no request.
	/// </summary>
	public void RefreshChatFromKeepAlive()
	{
		int start_count = 0;

		if (GameInstance.instance.mySocialInfo.chat_data.Count >= 4)
		{
			start_count = GameInstance.instance.mySocialInfo.chat_data.Count - 4;
		}

		club_chat_scroll_view.Init( RectTransformEx.getSize( club_chat_grid.GetComponent<RectTransform>() ).y , false );
	}

	#endregion


	public void OnClickChatBtn()
	{
		// Opens the system keyboard with empty text, the default layout, autocorrection on, single
		// line, not secure, no alert, a placeholder of two quote characters and a limit of 70
		// characters; OnUpdate picks up the result.
		keyboard = TouchScreenKeyboard.Open( "" , TouchScreenKeyboardType.Default , true , false , false , false , "\"\"" , 70 );
	}
}
