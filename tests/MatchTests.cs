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
/// prefabs (ResHelper.GetCharacterRoot), which do not exist here, so InGameManager.Start ends in StateTeamReady
/// and the FSM coroutines (ball, camera, HUD, character animation) never run. The tests below drive the
/// scheduler and the result step with the characters made as BuildCharacters makes them, minus the meshes.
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
    public void C1_LiveEventLoadsTheMatchSceneAndItsMap()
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
    public void C1_LeagueRalliesThroughJudgementAndEndsAtTheSuccessPoint()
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
    public void C2_CharacterSwitchAndAutoPlay()
    {
        Engine.Boot();
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        mgr.CharReplace(TEAM.A, "stephanie", true);
        mgr.CharReplace(TEAM.A, "cena", true);                         // one pending change per side
        Assert.Equal("cena", Assert.Single(InGameScheduler.instance.pvpChangeList).char_id);
        mgr.CharReplace(TEAM.A, null, false);
        Assert.Empty(InGameScheduler.instance.pvpChangeList);

        var toggle = new GameObject("UI_AutoPlay").AddComponent<UnityEngine.UI.Toggle>();
        toggle.transform.SetParent(scene.transform);
        toggle.gameObject.AddComponent<UI_AutoPlay>();
        Engine.Frames(1);
        toggle.isOn = true;
        Assert.True(mgr.isSimulateMode);
    }

    [Fact]
    public void C3_LeagueResultIsSentAndTheResultScreenOpens()
    {
        Engine.SignIn("match-result");
        GameManager.instance.GoLeague(Rival(), true);
        var mgr = OpenMatch(true);
        mgr.playerResultList.Add(new GameUserResult());
        var stateResult = typeof(InGameManager).GetMethod("StateResult", BindingFlags.NonPublic | BindingFlags.Instance);
        stateResult.Invoke(mgr, new object[] { true });                // what StateGameEnd calls
        UIInGameResultUi ui = null;
        Engine.Until(() => (ui = Object.FindObjectOfType<UIInGameResultUi>()) != null && ui.gameObject.activeSelf);
        Assert.Single(mgr.playerResultList);                           // replaced by the server's result_info
        // Left: ui.GotoMain() -> EffectScreenController fade -> GameManager.StateCleanUP -> "02.Main" does not
        // complete within 10 s headless (see report).
    }

    [Fact]
    public void C4_TutorialGuidesAndEnd()
    {
        Engine.SignIn("match-tutorial");
        GameManager.instance.GoTutorial(null, true);
        Assert.Equal(GAME_TYPE.TUTORIAL, GameManager.instance.gameType);
        var mgr = OpenMatch(true);
        ClientPlayer me = GameManager.instance.GetMyTeam().GetActiveCPlayer();
        Assert.Equal("tutorial_1", me.remoteAttacks_now.game_title);

        GuideManager.ClearRequestPhases();
        InGameScheduler.instance.EventEnd(me);                          // 1 character: no follow-up phase
        Assert.Equal(string.Empty, GuideManager.GetRequestPhasesToString());

        InGameScheduler.instance.CmdAttack(Stroke(TEAM.B, JUDGEMENT.FAIL));
        Assert.Equal(TEAM.A, mgr.GetSuccessTeam());                     // tutorialSuccessPoint1 = 1: game end
        Assert.Equal(2, mgr.playerResultList.Count);             // both players' results
    }
}
