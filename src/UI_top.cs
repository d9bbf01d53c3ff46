/*
 * Drives the lobby's top bar and keeps screen-wide flags that other screens set and read. Awake
 * registers the first instance as a static singleton and finds the Help object by name. The
 * Setting* methods copy player data from GameInstance.instance.myInfo into the bar's texts and
 * image. The click handlers close the current UI section and open the shop or profile section.
 * Gold and cash totals are each the sum of a monetary entry's amount and buy_amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Network;
using Network.Packet;
using Network.Protocols;

public class UI_top : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake is kept; later instances leave it unchanged.
	/// </summary>
	public static UI_top instance = null;

	public int pre_gold = 0;
	public int pre_cash = 0;

	#region Top

	[Header("Top")]
	public GameObject player_info;     // 캐릭터 이미지, 클릭하면 내 정보 창 뜨게.
	public Image player_tier;
	public Text player_fan;
	public Text nickName;
	public Text txtGold;
	public Text txtCash;
	public GameObject main_section_top_line;
	public GameObject other_section_top_line;

	public Text player_rank;

	public UICustomButton gold_btn;
	public UICustomButton cash_btn;

	#endregion Top

	#region Monetary
	//각각의 재화를 담을 변수생성
	[Header("Monetary")]
	[HideInInspector]
	public int totalGold = 0;
	[HideInInspector]
	public int totalCash = 0;
	[HideInInspector]
	[Header("Monetary")]
	public GameObject help;
	#endregion Monetary

	#region Shop

	[Header("Shop")]
	[HideInInspector]
	public bool goldtap = false;                  //골드
	[HideInInspector]
	public bool cashtap = false;                  //캐시

	#endregion Shop

	#region Skill

	[Header("Skill")]
	[HideInInspector]
	public bool skilltap = false;
	[HideInInspector]
	public int skill_save_slot = 0;

	#endregion Skill

	#region Profile

	[Header("Profile")]
	[HideInInspector]
	public UserProfileInfo user_profile_info = null;

	#endregion Profile

	#region Social
	[Header("Social")]
	[HideInInspector]
	public string click_club_tag = "";                    // 현재 type : "team" 을 눌렀다면) 해당 버튼이 가지고 있던 태그를 저장할 수 있게 string으로 저장. (tag는 전부 0으로 되고 있음.) 
	[HideInInspector]
	public bool cur_club_tap = false; // 소환사 or 클럽 이벤트 별 분기를 두기위해, 클럽 텝인지 아닌지 판단. 클럽 저장 위해 사용.
	[HideInInspector]
	public bool friendReq = false;
	[HideInInspector]
	public bool isChat = false;                   // 채팅창을 열었는지 판단하는 변수.
	[HideInInspector]
	public int userOrclub = 0;
	#endregion Social
	
	#region Season

	[Header("Season")]
	[HideInInspector]
	public int season_tab = 0;

	#endregion Season

	#region Upgrade

	[Header("Upgrade")]
	[HideInInspector]
	public int char_tab = 0;
	[HideInInspector]
	public bool upgrade_check = false;

	#endregion Upgrade

	[HideInInspector]
	public string save_element_id = "";
	

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		// Found by object name across the scene; it stays null if no object is called Help.
		help = GameObject.Find("Help");

	}

	

	#region MonetarySetting

	/// <summary>
	/// Turns the two buttons' components on or off; their GameObjects stay visible.
	/// </summary>
	public void SettingMonetaryButton(bool isActive)
	{
		gold_btn.enabled = isActive;
		cash_btn.enabled = isActive;
	}

	public void SettingHelp(bool isActive)
	{
		if (help != null)
		{
			help.SetActive(false);//바로 꺼버리기
		}
	}

	/// <summary>
	/// Moves both lines to y = -70, then shows exactly one of them: the main line when isActive is
	/// true, the other line when false.
	/// </summary>
	public void SettingTopLine(bool isActive)
	{
		main_section_top_line.transform.localPosition = new Vector3(0f, -70f, 0f);
		other_section_top_line.transform.localPosition = new Vector3(0f, -70f, 0f);

		main_section_top_line.SetActive(isActive);
		other_section_top_line.SetActive(!isActive);
	}

	public void SettingTier()
	{
		Data_Player_LevelInfo player_tier_data = DataManager.Instance.GetData<Data_Player_LevelInfo>(GameInstance.instance.myInfo.level);
		// A level with no tier data returns early, so fan count and rank are not refreshed either.
		if (player_tier_data == null)
		{
			return;
		}

		if (player_tier != null)
		{
			player_tier.sprite = Resources.Load<Sprite>(player_tier_data.icon_res);
		}

		if (player_fan != null)
		{
			player_fan.text = GameInstance.instance.myInfo.exp.ToString("N0");
		}

		if (player_rank != null)
		{
			// A rank of 0 is shown as "-" instead of a number.
			if (GameInstance.instance.myInfo.league_rank == 0)
			{
				player_rank.text = "-";
			}
			else
			{
				player_rank.text = GameInstance.instance.myInfo.league_rank.ToString();
			}
		}
	}

	public void SettingNick()
	{
		if (nickName != null)
		{
			nickName.text = GameInstance.instance.myInfo.nick;
		}
	}

	/// <summary>
	/// If no "gold" entry exists, totalGold keeps its last value and is returned unchanged;
	/// SettingCash below follows the same rule.
	/// </summary>
	public int SettingGold()
	{
		MonetaryBase find = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
		if (find != null)
		{
			totalGold = find.amount + find.buy_amount;
		}
		return totalGold;
	}

	public int SettingCash()
	{
		MonetaryBase find = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("cash"));
		if (find != null)
		{
			totalCash = find.amount + find.buy_amount;
		}
		return totalCash;
	}

	//화폐의 총양을 세팅해줌
	public void SettingMonetary(int p_gold, int p_cash)
	{
		// p_gold and p_cash are the values on screen now; each label is animated from them to the
		// new total, or set at once when they already match.
		MonetaryBase find = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
		if (find != null)
		{
			totalGold = find.amount + find.buy_amount;
			if (totalGold != p_gold)
			{
				// Each update writes the tweened number with "N0", so 12345 shows as 12,345 under
				// a culture that groups by thousands.
				EANumberTween numberTween = EANumberTween.Start(p_gold, totalGold, 1f, 0.3f);
				numberTween.onUpdate = (EANumberTween.Event e) => 
				{
					txtGold.text = e.number.ToString("N0");
				};
			}
			else
			{
				txtGold.text = totalGold.ToString("N0");
			}
		}
		// Cash follows the gold logic, but only the txtCash label is touched.
		MonetaryBase find1 = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("cash"));
		if (find1 != null)
		{
			totalCash = find1.amount + find1.buy_amount;
			if (totalCash != p_cash)
			{
				EANumberTween numberTween2 = EANumberTween.Start(p_cash, totalCash, 1f, 0.3f);
				numberTween2.onUpdate = (EANumberTween.Event e) => 
				{
					txtCash.text = e.number.ToString("N0");
				};
			}
			else
			{
				txtCash.text = totalCash.ToString("N0");
			}
		}
	}
	#endregion

	#region ProfileSetting

	public void SettingProfileBtn(bool p_Active)
	{
		if (player_info != null)
		{
			player_info.SetActive(p_Active);
		}
	}

	/// <summary>
	/// 플레이어 프로파일을 눌렀을때
	/// </summary>
	public void OnClickMyProfile()
	{
		// Hides the lobby characters before the request, whatever the response turns out to be.
		LobbyManager.instance.SetDisActiveCharacters();

		// Both ids are the local user's, so this asks for the player's own profile.
		P_UserProfile.Req req = new P_UserProfile.Req();
		req.user_seq = GameInstance.instance.myInfo.user_seq;
		req.profile_user_seq = GameInstance.instance.myInfo.user_seq;

		NetInterfaceApi.instance.UserProfile(req, Res =>
		{
			if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
			{
				print("#network# NetInterfaceApi.instance.UserProfile:" + Res.result);

				// A version-too-old result shows a single confirm popup whose button opens the
				// store page. Any other error shows the generic error-code popup.
				if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
				{
					Popup.OneButton popup = new Popup.OneButton();
					popup.Title = "UI_VersionUpdate ";
					popup.Message = "Sys_popup_versionUpdate";
					popup.Monetary = null;
					popup.FirstBtn_Txt = "UI_Confirm";

					popup.Popup(
					ok1 =>
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
					});
					PopupManager.Instance.Push(popup, true);
				}
				else
				{
					Popup.ErrorCode warnPopup = new Popup.ErrorCode();
					warnPopup.Error_code = Res.result;
					warnPopup.Popup(
					ok_1 =>
					{
					});
					PopupManager.Instance.Push(warnPopup, true);
				}
			}
			else
			{

				// The profile and friend flag are stored before the profile section opens, so that
				// section can read them from this singleton.
				user_profile_info = Res.profile;
				friendReq = Res.friendReq;
				UIManager.instance.GetUi(UiId.UISectionMainManagement).Close();
				UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement);
				


			}
		});
	}
	#endregion

	#region ShopEvent
	/// <summary>
	/// Exactly one of goldtap and cashtap is set before the shop section opens; OnClickCashTap does
	/// the reverse.
	/// </summary>
	public void OnClickGoldTap()
	{
		UIManager.instance.GetCurrUi().Close();

		goldtap = true;
		cashtap = false;

		UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
	}

	public void OnClickCashTap()
	{
		UIManager.instance.GetCurrUi().Close();

		goldtap = false;
		cashtap = true;

		UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
	}
	#endregion ShopEvent
}
