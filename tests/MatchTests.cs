using System.Linq;
using System.Reflection;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Match jobs (scene "03.InGame"). Headless stop: ClientPlayer.BuildCharacters instantiates the character
/// prefabs (ResHelper.GetCharacterRoot), which do not exist here, so InGameManager.Start ends in StateTeamReady.
/// The tests below drive the scheduler, the FSM and the result step with the characters made as BuildCharacters
/// makes them, minus the meshes, and the scene objects (HUD, hit controller) laid out as the scene holds them.
/// </summary>
public class MatchTests : System.IDisposable
{
    public void Dispose()
    {
        if (scene != null) Object.DestroyImmediate(scene);
    }

    static GameObject scene;

    /// <summary>The scene's InGameScheduler and InGameManager (their Awake builds the dispatch tables and the FSM).</summary>
    static InGameManager OpenMatch(bool withCharacters)
    {
        if (scene != null) Object.DestroyImmediate(scene);
        SceneManager.LoadScene("03.InGame");
        Engine.Frames(1);
        scene = new GameObject("03.InGame");
        scene.AddComponent<InGameScheduler>();
        var mgr = scene.AddComponent<InGameManager>();
        mgr.enabled = false;                         // Start would stop at the missing character prefabs
        mgr.team = GameManager.instance.team;
        if (withCharacters)
            foreach (var t in mgr.team.Values)
                foreach (ClientPlayer p in t.members)
                    for (int i = 0; i < p.playerInfo.equip_characters.Count; i++)
                    {   // BuildCharacters without the prefab meshes
                        var data = p.playerInfo.equip_characters[i];
                        Character c = Character.Create(scene.transform);
                        c.owner = p; c.level = data.level; c.slot = data.slot; c.char_Id = data.char_id;
                        GameUtil.CalcCharacterStat(data, out c.controller._baseStat);
                        GameUtil.CalcCharacterEquipStat(data, out c.controller.equipmentSumStat);
                        c.CalculateStat();
                        var skills = new[] { data.sf_skill, data.nf_skill_01, data.nf_skill_02, data.sb_skill, data.nb_skill_01, data.nb_skill_02 };
                        for (int s = 0; s < 6; s++) c.skills[s] = new SkillEntry(data.char_id, skills[s], s);
                        c.gameObject.SetActive(false);
                        c.enabled = false;                 // no mesh: its LateUpdate scales the head
                        p.charsInstances[i] = c;
                    }
        return mgr;
    }

    /// <summary>A scene object with its inspector fields filled: child objects for GameObject/Component fields,
    /// blank sprites for sprite lists.</summary>
    static T Wired<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(scene.transform);
        go.SetActive(false);
        T c = Layout.Wire(go.AddComponent<T>());
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(Sprite[]))
                f.SetValue(c, Enumerable.Range(0, 9).Select(i => Resources.Load<Sprite>(f.Name)).ToArray());
        go.SetActive(true);
        return c;
    }

    /// <summary>The HUD, handed to the manager as its Start takes it (UI_InGameManager.instance).</summary>
    static UI_InGameManager Hud(InGameManager mgr)
    {
        var ui = Wired<UI_InGameManager>();
        Layout.Set(mgr, "_uiMgr", ui);
        return ui;
    }

    static bool SceneLoaded(string name)
    {
        try { for (int i = 0; ; i++) if (SceneManager.GetSceneAt(i).name == name) return true; }
        catch (System.ArgumentException) { return false; }
    }

    static ReqUserAttack Stroke(TEAM team, JUDGEMENT judge, int seq = 1)
    {
        return new ReqUserAttack { team = team, seq = seq, judge = judge,
            fail_reason = judge == JUDGEMENT.FAIL ? JUDGEMENT_FAIL.LATE : JUDGEMENT_FAIL.NONE };
    }

    static CommonPlayerInfo Rival()
    {
        var rival = new CommonPlayerInfo();
        rival.BaseCopy(GameInstance.instance.myInfo);
        rival.nick = "rival";
        rival.offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>("ai_00");
        rival.defenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>("ai_00");
        return rival;
    }

    [Fact]
    public void LiveEventLoadsTheMatchSceneAndItsMap()
    {
        Engine.SignIn("match-live");
        GameManager.instance.GoLiveEvent("live_event_02");
        Engine.Until(() => SceneManager.GetActiveScene().name == "03.InGame");

        Assert.Equal(GAME_TYPE.PVE, GameManager.instance.gameType);
        Assert.Equal(GameInstance.instance.myInfo.nick, GameManager.instance.GetMyTeam().GetActiveCPlayer().playerName);
        Assert.Equal(PLAYER_DECISION_STATE.AI, GameManager.instance.GetOtherTeam().GetActivePlayer().playerDecision);

        // Start's first step: the map of the event's map id, loaded additively.
        var mgr = OpenMatch(false);
        string map = DataManager.Instance.GetData<Data_MapInfo>(GameManager.instance.mapIdx).res_model;
        bool loaded = false;
        mgr.StartCoroutine(mgr.AsyncLoadMapRun(GameManager.instance.mapIdx, false, () => loaded = true));
        Engine.Until(() => loaded);
        Assert.True(SceneLoaded(map));
    }

    [Fact]
    public void LeagueRalliesThroughJudgementAndEndsAtTheSuccessPoint()
    {
        Engine.SignIn("match-league");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        var sched = InGameScheduler.instance;

        sched.CmdAttack(Stroke(TEAM.A, JUDGEMENT.BAD, 0));             // a serve in: the rally goes on
        Assert.Equal(TEAM.B, mgr.GetAttackTeam());
        for (int i = 1; i <= GlobalVariable.leagueSuccessPoint; i++)
        {
            sched.CmdAttack(Stroke(TEAM.B, JUDGEMENT.FAIL));           // the rival misses: A scores
            Assert.Equal(i, mgr.teamScore[TEAM.A]);
            Assert.Equal(TEAM.A, mgr.GetSuccessTeam());
        }
        Assert.Equal(2, mgr.leagueResultList.Count);                   // set only at game end
    }

    [Fact]
    public void GameReadyRunsTheFsmIntoTheServeIntro()
    {
        Engine.SignIn("match-fsm");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        var ui = Hud(mgr);
        ui.serveArgumentPvp.gameObject.SetActive(false);
        InGameScheduler.instance.CmdGameReady();
        mgr.LateUpdate();                                               // the FSM step (the manager stays disabled)
        Engine.Frames(3);

        Assert.NotEqual(TEAM.DEFAULT, mgr.GetAttackTeam());
        Assert.NotNull(mgr.stateEnumerator[InGameManager.State.eServeSelect]);
        Assert.True(ui.serveArgumentPvp.gameObject.activeSelf);
        Assert.Equal(GameInstance.instance.myInfo.nick, ui.myPlayerName.text);
        Assert.Equal("rival", ui.enemyPlayerName.text);
        // Stops here: StateServeArgument waits for the serve intro's animator controller (an asset) to reach "End";
        // past it eServe needs the HUD prefab's hit-zone layout and ePingpong the swing event of the character prefab.
    }

    [Fact]
    public void AiStrokeAndInputRoundEnableTheSkillOfEachSlot()
    {
        Engine.SignIn("match-skills");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        Hud(mgr);
        var hc = Wired<InGame_HitController>();
        hc.enabled = false;
        mgr.inputController = hc;
        foreach (Team t in mgr.team.Values) t.chancePoint = 99;       // every skill paid for, short of a chance
        var filled = new bool[6];
        for (int s = 0; s < 6; s++) filled[s] = !mgr.team[TEAM.A].GetActiveCPlayer().GetActiveChar().skills[s].IsNull();

        var param = new AIParam();
        Layout.Call(mgr, "AIParamSetting", new ReqUserAttack { team = TEAM.B, seq = 1 }, param);       // the rival's rally stroke
        Assert.Equal(filled.Select((f, s) => f && s % 3 != 0), param.isMySkillEnable);
        mgr.SetAttackTeam(TEAM.A);
        hc.hitZone.AddComponent<RectTransform>();                      // as the HUD prefab lays it out
        Layout.Call(mgr, "ShowInputControl", new ReqUserAttack { team = TEAM.A, seq = 0 }, P_POSITION.CENTER, P_DIRECTION.FOREHAND);   // the player's serve
        Assert.Equal(filled.Select((f, s) => f && s % 3 == 0), hc.isSkillEnable);
        Assert.Contains(true, hc.isSkillEnable);
    }

    [Fact]
    public void OnSideBTheHudShowsTheLocalLeadersSynastryAndLossOnTheLocalSide()
    {
        Engine.Boot();
        var ui = Hud(OpenMatch(false));
        ui.synastryElements = Enumerable.Range(0, 9).Select(i => Resources.Load<Sprite>("synastry" + i)).ToArray();
        var rival = new Team { teamSide = TEAM.A };
        var mine = new Team { teamSide = TEAM.B, isMyTeam = true };    // a PvP match joined second

        Assert.Equal(-1, ui._SetTeamInfo("stephanie", "yuna", out _, out _, rival, mine));   // paper beats my rock
        Assert.Same(ui.synastryElements[(int)SYNASTRY.ROCK * 3 + 2], ui.mySynastry_ico.sprite);
        Assert.Same(ui.synastryElements[(int)SYNASTRY.PAPER * 3 + 1], ui.enemySynastry_ico.sprite);
    }

    [Fact]
    public void ArrowKeyJudgesTheStrokeAgainstTheRequiredDirection()
    {
        Engine.SignIn("match-input");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        var hc = Wired<InGame_HitController>();
        hc.enabled = false;                                             // its Update lays out the HUD prefab's hit zones
        mgr.inputController = hc;
        hc.CheckJudgeBackhand();                                        // what LeftArrow calls in UpdateKeyDown
        hc.CheckJudgeForehand();                                        // a second key in the same round is ignored
        Assert.True(hc.isJudged);
        Assert.Equal(P_DIRECTION.BACKHAND, hc.lastJudgeDirection);

        var hit = new ReqUserAttack { team = TEAM.A, seq = 1 };
        var miss = new ReqUserAttack { team = TEAM.A, seq = 1 };
        Layout.Call(mgr, "InputControllerNormal", hit, P_DIRECTION.BACKHAND, mgr.team[TEAM.A]);
        Layout.Call(mgr, "InputControllerNormal", miss, P_DIRECTION.FOREHAND, mgr.team[TEAM.A]);
        Assert.Equal(P_DIRECTION.BACKHAND, hit.judge_direction);
        Assert.Equal(JUDGEMENT.PERFECT, hit.judge);                     // a press at the guide's centre
        Assert.Equal(JUDGEMENT.FAIL, miss.judge);
        Assert.Equal(JUDGEMENT_FAIL.DIRECTION, miss.fail_reason);
    }

    [Fact]
    public void CharacterSwitchAndAutoPlay()
    {
        Engine.SignIn("match-switch");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        var ui = Hud(mgr);
        ui.selectLeftGlow.gameObject.SetActive(false);
        ui.selectRightGlow.gameObject.SetActive(false);
        Engine.Frames(1);                                               // its Start takes InGameManager.instance
        mgr.ShowSwitchCandidates(GameManager.instance.GetMyTeam().GetActiveCPlayer());   // as StateAddScore offers them
        ui.SetAutoCharChange(mgr.AutoChangeCharCheck());                // no automatic pick
        Assert.Empty(InGameScheduler.instance.pvpChangeList);
        ui.SwitchPlayerChangeIconLeft();                                // the left switch button
        Assert.Equal("stephanie", Assert.Single(InGameScheduler.instance.pvpChangeList).char_id);
        ui.SwitchPlayerChangeIconLeft();                                // tapped again: the pick is taken back
        Assert.Empty(InGameScheduler.instance.pvpChangeList);
        // StateServe then applies a pick with SwitchMyCharacter, which stops at the character prefab's change effect.

        var toggle = new GameObject("UI_AutoPlay").AddComponent<UnityEngine.UI.Toggle>();
        toggle.transform.SetParent(scene.transform);
        toggle.gameObject.AddComponent<UI_AutoPlay>();
        Engine.Frames(1);
        toggle.isOn = true;
        Assert.True(mgr.isSimulateMode);
    }

    [Fact]
    public void LeagueResultScreenOpensAndItsButtonReturnsToTheLobby()
    {
        Engine.SignIn("match-result");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        mgr.playerResultList.Add(new GameUserResult());
        InGameScheduler.instance.setPlayerResultList(InGameScheduler.instance.calcLeagueGameResult(TEAM.A));   // as the last point fills it
        var stateResult = typeof(InGameManager).GetMethod("StateResult", BindingFlags.NonPublic | BindingFlags.Instance);
        stateResult.Invoke(mgr, new object[] { true });                // what StateGameEnd calls
        UIInGameResultUi ui = null;
        Engine.Until(() => (ui = Object.FindObjectOfType<UIInGameResultUi>()) != null && ui.gameObject.activeSelf);
        GameUserResult mine = Assert.Single(mgr.playerResultList);     // replaced by the server's result_info
        Assert.Equal(GameManager.instance.GetMyTeam().teamSide, mine.teamSide);   // the row the result screen looks for
        Assert.Equal(1, GameInstance.instance.myInfo.level);           // the account's tier, not 0

        LobbyManager._LobbyEventQueue.Clear();
        ui.GotoLive();                                                 // fade, close, LobbyEvent, StateCleanUP
        Engine.Until(() => SceneManager.GetActiveScene().name == "02.Main");
        var evt = Assert.Single(LobbyManager._LobbyEventQueue);
        Assert.Equal(LobbyManager.LobbyEventState.eUiOpen, evt._event);
        Assert.All(GameManager.instance.team.Values, t => Assert.Empty(t.members));   // the match state is cleaned up
        LobbyManager._LobbyEventQueue.Clear();                          // no lobby here to take it
    }

    [Fact]
    public void TutorialGuidesAndEnd()
    {
        Engine.SignIn("match-tutorial");
        GameManager.instance.GoTutorial(null, true);
        Assert.Equal(GAME_TYPE.TUTORIAL, GameManager.instance.gameType);
        var mgr = OpenMatch(true);
        ClientPlayer me = GameManager.instance.GetMyTeam().GetActiveCPlayer();
        Assert.Equal("tutorial_1", me.remoteAttacks_now.game_title);

        var active = (System.Collections.Generic.List<string>)typeof(GuideManager).GetField("activeGuides", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        active.Clear();
        InGameScheduler.instance.EventInputBefore(me);                  // before the first scripted stroke
        Assert.Equal("tutorial_Serve", Assert.Single(active));
        active.Clear();
        // Stops here: the GuideManager that would load "Guide/Phases/tutorial_Serve" is the "Guide/GuideManager" prefab.

        GuideManager.ClearRequestPhases();
        InGameScheduler.instance.EventEnd(me);                          // 1 character: no follow-up phase
        Assert.Equal(string.Empty, GuideManager.GetRequestPhasesToString());

        InGameScheduler.instance.CmdAttack(Stroke(TEAM.B, JUDGEMENT.FAIL));
        Assert.Equal(TEAM.A, mgr.GetSuccessTeam());                     // tutorialSuccessPoint1 = 1: game end
        Assert.Equal(2, mgr.playerResultList.Count);             // both players' results
    }
}
