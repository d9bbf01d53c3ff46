/*
 * Debug menu for the guide and tutorial flows. Start brings up the game, UI and guide singletons,
 * loads the player's info and turns guide mode on. OnGUI then draws one button set picked by ctg.
 * In-game buttons activate guides by key or enter the tutorial stage. Out-of-game buttons first
 * record earlier phases as done, and the league set starts the league guide or opens the season
 * matching screen.
 */
using UnityEngine;
using System.IO;

public class GuideTest : MonoBehaviour
{
	/// <summary>
	/// Picks which button set OnGUI draws, through the public ctg field.
	/// </summary>
	public	enum GuideCtg : int
	{
		InGame = 0,
		OutGame,
		LeagueProtocolTutorialTest,
	}
	public GuideCtg ctg;

	/// <summary>
	/// The singletons start in this order, with GuideSystem last, before guide mode is switched on.
	/// </summary>
	void Start()
	{
		Singleton<GameInstance>.instance.SingleTonInit();
		Singleton<GameManager>.instance.SingleTonInit();
		UIManager.instance.SingleTonInit();
		Singleton<GameInstance>.instance.MyInfoInit();
		GuideSystem.instance.SingleTonInit();

		GuideManager.SetGuideMode(true, true);
	}

	void Update()
	{

	}

	public void OnGUI()
	{
		float width = 180f, heigth = 40f;

		if (ctg == GuideCtg.InGame)
		{
			// Each guide button passes its key to GuideManager.ActiveGuide with no callback.
			if (GUILayout.Button("tutorial_Serve", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_Serve", null);
			}

			if (GUILayout.Button("tutorial_Judgement", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_Judgement", null);
			}

			if (GUILayout.Button("tutorial_SpeedandDirection", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_SpeedandDirection", null);
			}

			if (GUILayout.Button("tutorial_Skill", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_Skill", null);
			}

			if (GUILayout.Button("tutorial_01", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_01", null);
			}

			if (GUILayout.Button("GuideStage", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				// Enters the tutorial stage with no player info passed.
				Singleton<GameManager>.instance.GoTutorial(null, false);
			}

			if (GUILayout.Button("tutorial_LeaderSkillServe", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_LeaderSkillServe", null);
			}

			if (GUILayout.Button("tutorial_PowerRallyServe", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_PowerRallyServe", null);
			}

			if (GUILayout.Button("tutorial_NormalPerfect", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_NormalPerfect", null);
			}

			if (GUILayout.Button("tutorial_LeaderSkillDefense", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_LeaderSkillDefense", null);
			}

			if (GUILayout.Button("tutorial_ChancePoint", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_ChancePoint", null);
			}

			if (GUILayout.Button("tutorial_LeadeSkill", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_LeaderSkill", null);
			}

			if (GUILayout.Button("tutorial_PowerRally", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_PowerRally", null);
			}

			if (GUILayout.Button("tutorial_PowerRallyPerfect", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_PowerRallyPerfect", null);
			}

			if (GUILayout.Button("tutorial_06", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.ActiveGuide("tutorial_06", null);
			}

			// Builds an opponent by hand: nick league001, three equipped characters from enemy
			// data liveEvent_06 to liveEvent_08 in that order, and ai_00 offense and defense
			// levels. It then starts the tutorial against that opponent.
			if (GUILayout.Button("GuideStage2", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				
				Network.Packet.CommonPlayerInfo info = new Network.Packet.CommonPlayerInfo();
				info.nick = "league001";

				Data_EnemyInfo d = DataManager.Instance.GetData<Data_EnemyInfo>("liveEvent_06");

				Network.Packet.CharacterInfo_Detail char1 = Network.Packet.CharacterInfo_Detail.Create(d); 
				info.equip_characters.Add(char1);

				d = DataManager.Instance.GetData<Data_EnemyInfo>("liveEvent_07");
				Network.Packet.CharacterInfo_Detail char2 = Network.Packet.CharacterInfo_Detail.Create(d); 
				info.equip_characters.Add(char2);

				d = DataManager.Instance.GetData<Data_EnemyInfo>("liveEvent_08");
				Network.Packet.CharacterInfo_Detail char3 = Network.Packet.CharacterInfo_Detail.Create(d); 
				info.equip_characters.Add(char3);

				info.offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>("ai_00");
				info.defenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>("ai_00");


				Singleton<GameManager>.instance.GoTutorial(info, false);
			}
		}

		else if (ctg == GuideCtg.OutGame)
		{
			// Each out-of-game button first sets the saved phases, a semicolon-separated list of
			// finished guide keys, so the guide it opens finds the earlier steps done. For
			// example, tutorial_03 sees tutorial_01 and tutorial_02 as done.
			if (GUILayout.Button("tutorial_02", GUILayout.Width(width), GUILayout.Height(heigth)))
			{				
				GuideManager.SetSavePhases("tutorial_01");
				GuideManager.ActiveGuide("tutorial_02", null);
			}

			if (GUILayout.Button("tutorial_03", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.SetSavePhases("tutorial_01;tutorial_02");
				GuideManager.ActiveGuide("tutorial_03", null);
			}

			if (GUILayout.Button("tutorial_04", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.SetSavePhases("tutorial_01;tutorial_02;tutorial_03");
				GuideManager.ActiveGuide("tutorial_04", null);
			}

			if (GUILayout.Button("tutorial_ShopSub", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.SetSavePhases("tutorial_01;tutorial_02;tutorial_03;tutorial_04");
				// The shop guide buttons switch guide mode on again before activating.
				GuideManager.SetGuideMode(true, true);
				GuideManager.ActiveGuide("tutorial_Shopsub", null);
			}

			if (GUILayout.Button("tutorial_05 after tutorial_ShopSub", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				// Same shop guide, but with tutorial_05 also recorded as done.
				GuideManager.SetSavePhases("tutorial_01;tutorial_02;tutorial_03;tutorial_04;tutorial_05");
				GuideManager.SetGuideMode(true, true);
				GuideManager.ActiveGuide("tutorial_Shopsub", null);
			}

			if (GUILayout.Button("tutorial_05", GUILayout.Width(width), GUILayout.Height(heigth)))
			{
				GuideManager.SetSavePhases("tutorial_01;tutorial_02;tutorial_03;tutorial_04");
				GuideManager.ActiveGuide("tutorial_05", null);
			}
		}
		else if (ctg == GuideCtg.LeagueProtocolTutorialTest)
		{
			if (GUILayout.Button("tutorial_LeagueStart", GUILayout.Width(width), GUILayout.Height(heigth)))
			{				
				// The league guide starts with every phase through tutorial_05 marked as done.
				GuideManager.SetSavePhases("tutorial_01;tutorial_02;tutorial_03;tutorial_04;tutorial_05");
				GuideManager.ActiveGuide("tutorial_LeagueStart", null);
			}

			if (GUILayout.Button("season ui open", GUILayout.Width(width), GUILayout.Height(heigth)))
			{				
				// The matching screen opens only inside the callback handed to StartFadeOut. That
				// callback copies myInfo into a new CommonPlayerInfo with BaseCopy and passes it
				// as the UI parameter.
				EffectScreenController.instance.StartFadeOut(1f, ()=> {
				Network.Packet.CommonPlayerInfo info = new Network.Packet.CommonPlayerInfo();
				info.BaseCopy(Singleton<GameInstance>.instance.myInfo);

				UIManager.instance.ActiveUi(UiId.UISectionSMatchingManagement, new UISectioSMatchingUiParam(info), true)
					.SetResultCb((UiResult r)=>
					{

					});
				});
			}
		}
	}
}
