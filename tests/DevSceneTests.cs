/*
 * Drives each developer scene's component headless and checks what its buttons would do. Scene<T>
 * builds the component on an inactive object so the wire callback can set inspector fields before
 * it wakes, then runs one frame so its Start runs; each test then calls what a button branch calls
 * and asserts on labels, singletons, game state or logged messages. Errors and Logs hook
 * Application.logMessageReceived only while their action runs. Tests that need a scene of their
 * own call Fresh before anything else, then Table for the match objects. The tests share static
 * state such as GameManager.instance and EffectScreenController's fade queue, so several of them
 * clear or wait out what an earlier test left.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Layout;

/// <summary>
/// The developer test scenes: each scene's component laid out with the fields its scene wires, then
/// what its buttons call (OnGUI buttons cannot be pressed here: the test calls what the branch calls).
/// </summary>
public class DevSceneTests
{
    // ---- private helpers: a scene object with its inspector fields, and the log of a run ----

    /// <summary>Creates T on an inactive object, lets wire set its fields, then wakes it and runs its Start.</summary>
    static T Scene<T>(Action<T> wire = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // Adding the component while the object is inactive holds back Awake and OnEnable until
        // SetActive(true), so fields set by wire are already in place when they run.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        if (wire != null) wire(c);
        go.SetActive(true);
        // One frame lets Start run before the component is handed back; Awake alone would leave
        // Start's setup unchecked.
        Engine.Frames(1);
        return c;
    }

    /// <summary>A scene of its own, as each developer scene is: what earlier scenes left is gone.</summary>
    static void Fresh(string scene)
    {
        // Settle comes before the load so that a fade or request left by an earlier test cannot
        // finish later and load another scene over this one.
        Engine.Settle();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // LoadScene takes effect on a later frame, so this frame makes the new scene active before
        // the test adds its objects to it.
        Engine.Frames(1);
    }

    /// <summary>The table, ball and camera objects of the match scenes.</summary>
    static TableTemplate Table()
    {
        var table = Scene<TableTemplate>(t => Wire(t));
        Scene<BallManager>();
        // The Camera is added inside wire, so it is already on the object when CameraMamanger
        // wakes.
        Scene<CameraMamanger>(c => c.gameObject.AddComponent<Camera>());
        return table;
    }

    /// <summary>Runs a and returns the errors and exceptions logged meanwhile.</summary>
    static List<string> Errors(Action a)
    {
        var errors = new List<string>();
        Application.LogCallback cb = (msg, stack, type) =>
        {
            // Only Error and Exception entries are kept, each with its stack trace; warnings and
            // plain logs are ignored, so Assert.Empty on this list passes whatever else is logged.
            if (type == LogType.Exception || type == LogType.Error) errors.Add(msg + "\n" + stack);
        };
        Application.logMessageReceived += cb;
        try { a(); }
        finally { Application.logMessageReceived -= cb; }
        return errors;
    }

    static List<string> Logs(Action a)
    {
        var logs = new List<string>();
        // Unlike Errors, every log type is kept, and only the message, without its stack.
        Application.LogCallback cb = (msg, stack, type) => logs.Add(msg);
        Application.logMessageReceived += cb;
        try { a(); }
        finally { Application.logMessageReceived -= cb; }
        return logs;
    }

    // ---- scenes ----

    [Fact]
    public void AudioVibrateAndFadeScenesSetUpTheGameAndRunTheirCalls()
    {
        // AudioTest's startup passes only if it logs no error or exception.
        Assert.Empty(Errors(() => Scene<AudioTest>()));
        Assert.NotNull(EffectScreenController.instance);                 // AudioTest: GameManager.SingleTonInit only
        Scene<VibrateTest>();
        var logs = Logs(() => { Vibration.VibratePlay(1); Engine.Frames(60); });   // "serve" button
        // The list overload of Assert.Contains compares whole items, so one message must equal
        // this text exactly.
        Assert.Contains("Handheld.Vibrate", logs);
        Scene<FadeTest>();
        EffectScreenController._ScreenEventQueue.Clear();       // a stalled fade left by another test's scene
        bool faded = false;
        EffectScreenController.instance.StartFadeOut(1f, () => faded = true);    // "FadeOut" button
        // Until runs frames until the fade-out's callback sets the flag and throws
        // TimeoutException after 10 s of real time.
        Engine.Until(() => faded);
        bool fadedIn = false, fadedOut = false;                                   // "FadeIn" button
        EffectScreenController.instance.StartFadeIn(1f, () => fadedIn = true);
        EffectScreenController.instance.StartFadeOut(2f, () => fadedOut = true);
        // The test needs both callbacks, so neither of the two calls made together may drop the
        // other.
        Engine.Until(() => fadedIn && fadedOut);

        // Fade-out then fade-in (and a second fade-in) pressed in one frame: the fade-ins wait, and the screen ends uncovered.
        EffectScreenController.instance.StartFadeIn(0.1f);
        // Waiting for an empty queue means the checks below start with no fade pending.
        Engine.Until(() => EffectScreenController._ScreenEventQueue.Count == 0);
        bool uncovered = false;
        EffectScreenController.instance.StartFadeOut(0.1f);
        EffectScreenController.instance.StartFadeIn(0.1f, () => uncovered = true);
        EffectScreenController.instance.StartFadeIn(0.1f);
        // All three calls come in the same frame, so the fade-in callback has not run yet when
        // they return.
        Assert.False(uncovered);
        Engine.Until(() => EffectScreenController._ScreenEventQueue.Count == 0);
        Assert.True(uncovered);
        // The effect camera's object being inactive is what the test takes as the screen being
        // uncovered.
        Assert.False(EffectScreenController.instance.effectCamera.gameObject.activeSelf);
    }

    [Fact]
    public void MultiLanguageLabelTestShowsTheTranslatedHourText()
    {
        var scene = Scene<MultiLanguageLabelTest>(s => Wire(s));
        Assert.False(string.IsNullOrEmpty(scene.label.text));
        // A label equal to the key "Time_hour" would mean no translation was found, so the test
        // rejects that as well as empty text.
        Assert.NotEqual("Time_hour", scene.label.text);
    }

    [Fact]
    public void ButtonTestLabelShowsThePressStateAndSemiHoldRatio()
    {
        var scene = Scene<ButtonTest>(s => Wire(s));
        scene.checker.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        Engine.Frames(90);                                                         // 1.5 s: past semi (1 s), short of hold (2 s)
        // 90 frames of 1/60 s each gives 1.5 s.
        Assert.Equal("SemiHold1", scene.t.text);
        scene.checker.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
        Engine.Frames(2);
        // Two frames let the release reach the label; only its prefix is fixed, so what follows
        // "Release" may vary.
        Assert.StartsWith("Release", scene.t.text);
    }

    [Fact]
    public void LeaderSkillActionTestShieldTouchSucceedsOnItsGoalAndFailsOnTimeout()
    {
        // Built outside Scene, this object wakes at once; its goal counts are set before the group
        // holds it.
        var touch = new GameObject("ShieldTouch").AddComponent<ShieldTouch>();
        touch.targetGoalCount = 5;
        touch.targetGoalAddCount = 2;
        var group = Scene<LeaderSkillGroup>(g => g.leaderSkills = new LeaderSkillShield[] { touch });
        var scene = Scene<LeaderSkillActionTest>(s => s.group = group);
        bool? result = null;
        scene.group.Begin(leaderSkillShieldType.ShieldTouch, 2, r => result = r);          // "ShieldTouch2"
        Engine.Frames(2);
        for (int i = 0; i < 6; i++) touch.TouchLeaderSkillDefence();                       // level 2 goal: 5 + 2 = 7
        Engine.Frames(12);
        // Six taps are one short of the level 2 goal, so no result has arrived after 12 more
        // frames.
        Assert.Null(result);
        touch.TouchLeaderSkillDefence();
        Engine.Until(() => result != null);
        // The seventh tap reaches 7, and the group reports success.
        Assert.True(result);
        result = null;
        scene.group.Begin(leaderSkillShieldType.ShieldTouch, 1, r => result = r);          // "ShieldTouch", no taps
        // With no taps, only the timeout can end this run, and it has to come within Until's 10 s
        // of real time.
        Engine.Until(() => result != null);
        Assert.False(result);
        // The shield object is switched off once the failed run ends.
        Assert.False(touch.gameObject.activeSelf);
    }

    [Fact]
    public void LiveConditionTestCountsBackhandSkillsToTheCommon07Goal()
    {
        var scene = Scene<LiveConditionTest>(s => Wire(s));
        // Get reads the scene's field "list" by name; the cast assumes it holds a
        // ConditionSumList.
        var list = (ConditionSumList)Get(scene, "list");
        TEAM team;
        for (int i = 0; i < 2; i++)
            ConditionValue.onConditionValue("ConditionSkillCount", P_DIRECTION.BACKHAND.ToString());   // "ConditionSkillCount"
        ConditionValue.onConditionValue("ConditionSkillCount", P_DIRECTION.FOREHAND.ToString());
        // After three events (two backhand, one forehand) the sum does not yet succeed.
        Assert.False(list.Sum(out team));                                                      // "sum"
        ConditionValue.onConditionValue("ConditionSkillCount", P_DIRECTION.BACKHAND.ToString());
        Assert.True(list.Sum(out team));
        // The fourth event, a third backhand, makes the sum succeed, and it names TEAM.A as the
        // team that reached it.
        Assert.Equal(TEAM.A, team);
        Engine.Frames(1);                                                                       // Update writes the description
        Assert.False(string.IsNullOrEmpty(scene.show_desc.text));
    }

    [Fact]
    public void IAPTestPurchaseFailsWithoutPayment()
    {
        // A separate account id keeps this sign-in apart from the "tester" account other tests
        // use.
        Engine.SignIn("devscene-iap");
        IAPManager.instance.SingleTonInit();                                                    // what Auth_Behaviour.Init does before
        Engine.Frames(2);
        var scene = Scene<IAPTest>(s =>
        {
            Wire(s);
            // One price label and one product id, set before Awake so the two arrays line up entry
            // for entry.
            s.buttonText = new[] { new GameObject("price1").AddComponent<Text>() };
            s.product_id = new[] { "g_cash_01" };
        });
        // The log is emptied so the wait below ends on the purchase's own message, not on earlier
        // text.
        scene.txtLog.text = "";
        scene.btnClickPurchase1000();                                                           // IapReady, then the store
        Engine.Until(() => scene.txtLog.text != "");
        Engine.Frames(3);
        // Only the opening failure text is checked, so the message that follows it may vary.
        Assert.StartsWith("구매 실패", scene.txtLog.text);
    }

    [Fact]
    public void AuthTestGoogleLoginFailsAndIAPSceneIsNotLoadedWithoutAUser()
    {
        // Boot sets up GameInstance and GameManager without signing in, so there is no user for
        // this test.
        Engine.Boot();
        var auth = Scene<Auth_Behaviour>();
        // googleText starts as "none" so any write to it during the login would show.
        var scene = Scene<AuthTest>(s => { Wire(s); s.auth_Behaviour = auth; s.googleText.text = "none"; });
        bool? reported = null;
        scene.OnClickGoogleLogin();
        // The handler is read after the click, so the wrapper chains whatever the click left in
        // place and records only the reported result.
        var cb = auth.OnProgressAuth;
        auth.OnProgressAuth = (ok, id) => { cb(ok, id); reported = ok; };
        Engine.Until(() => reported != null);
        Assert.False(reported);
        // A failed login leaves the label as it was.
        Assert.Equal("none", scene.googleText.text);
        scene.OnClickLoginEvent();
        string before = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        scene.OnClickLoginEvent3();
        Engine.Frames(2);
        // With no user, OnClickLoginEvent3 leaves the active scene unchanged after two frames.
        Assert.Equal(before, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UITestAndSfxTestImpactEventsToggleTheirEffects()
    {
        var swing = new GameObject("swing").AddComponent<Sfx>();
        var trail = Child(swing.gameObject, "trail");
        // The trail starts off so that the "0" event's effect can be seen.
        trail.SetActive(false);
        Scene<UITest>(s => s.swingTest = swing);
        swing.AnimEvent_Impact("0");
        Assert.True(trail.activeSelf);
        swing.AnimEvent_Impact("1");
        // On this object "0" shows the trail and "1" hides it again.
        Assert.False(trail.activeSelf);

        var effect = new GameObject("passive").AddComponent<Sfx>();
        Child(effect.gameObject, "icon").AddComponent<ParticleSystem>();
        // The passive effect starts hidden, with a ParticleSystem on its "icon" child.
        effect.gameObject.SetActive(false);
        var sfxTest = Scene<SfxTest>(s => { s.uiSfxTest = swing; s._passiveEffectTransform = effect.transform; });
        int ran = 0;
        sfxTest.ActivePassiveEffect("Icon/none", () => ran++);
        // A second call while the first effect is still showing is dropped, so ran stays at 1
        // rather than 11.
        sfxTest.ActivePassiveEffect("Icon/none", () => ran += 10);                              // busy: dropped
        Assert.True(effect.gameObject.activeSelf);
        effect.AnimEvent_Impact("0");
        Assert.Equal(1, ran);
        // For this object the "0" event runs the stored callback once and hides the effect.
        Assert.False(effect.gameObject.activeSelf);
    }

    [Fact]
    public void OverlayAndObbScenesRunHeadless()
    {
        Engine.Boot();
        FPSCount fps = GameManager.instance.GetFPSCounter();
        Engine.Frames(200, 1f / 30f);
        // Each frame advances game time by 1/30 s, so counting on that clock gives about 30 frames
        // per second.
        Assert.InRange(fps.fpsValue, 29f, 31f);
        var obb = Scene<tDownloadObbExample>();
        Assert.False((bool)Get(obb, "isSplit"));                                                 // Application.version has no "_split"
        var loader = new GameObject("char");
        // The object starts inactive so aniPath and the names to load are set before
        // EditorAnimationLoader wakes.
        loader.SetActive(false);
        loader.AddComponent<Animation>();
        var editor = loader.AddComponent<EditorAnimationLoader>();
        editor.aniPath = "Animation";
        editor.aniName2Load = new[] { "idle", "serve" };
        var logs = Logs(() => { loader.SetActive(true); Engine.Frames(4); });
        // This predicate overload matches a substring, so any log message containing "#editor#"
        // passes.
        Assert.Contains(logs, l => l.Contains("#editor#"));
    }

    [Fact]
    public void AISimulatorTestBuildsBothTeamsFromItsLiveEvent()
    {
        // Start goes on to ClientPlayer.BuildCharacters, which instantiates the character models
        // (Resources prefabs, absent headless); "serve"/"simulate" need those characters.
        Scene<AISimulatorTest>();
        var team = GameManager.instance.team;
        Assert.Equal(GAME_TYPE.PVE, GameManager.instance.gameType);
        Assert.True(team[TEAM.A].isMyTeam);
        // Team B's first member has to carry the character of enemy row "liveEvent_04" as its
        // first equipped character.
        Assert.Equal(DataManager.Instance.GetData<Data_EnemyInfo>("liveEvent_04").char_id, team[TEAM.B].members[0].playerInfo.equip_characters[0].char_id);
        Assert.Equal("common_07", GameManager.instance.live_win_id);
        // Start leaves the user's attack list empty.
        Assert.Empty(GameInstance.instance.userAtackList);
    }

    [Fact]
    public void LeagueTestStartsALeagueMatchAgainstTheThreeEnemyRows()
    {
        Scene<LeagueTest>();
        var info = new Network.Packet.CommonPlayerInfo { nick = "league001" };                 // "LeagueStage"
        foreach (string id in new[] { "liveEvent_06", "liveEvent_07", "liveEvent_08" })
            info.equip_characters.Add(Network.Packet.CharacterInfo_Detail.Create(DataManager.Instance.GetData<Data_EnemyInfo>(id)));
        // Offense and defense levels both come from row "ai_00".
        info.offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>("ai_00");
        info.defenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>("ai_00");
        GameManager.instance.GoLeague(info, false);
        // GoLeague goes on to load "03.InGame"; the checks below wait for that scene to be active.
        Engine.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(GAME_TYPE.LEAGUE, GameManager.instance.gameType);
        // The opponent's active player takes its name from the nick given above.
        Assert.Equal("league001", GameManager.instance.team[TEAM.B].GetActiveCPlayer().playerName);
        Assert.True(GameManager.instance.team[TEAM.A].isMyTeam);
    }

    [Fact]
    public void GuideTestSavedPhasesGateTheOutGameGuidesAndGuideStageStartsTheTutorial()
    {
        var scene = Scene<GuideTest>(s => s.ctg = GuideTest.GuideCtg.OutGame);
        // Saved phases are given as one semicolon-separated string.
        GuideManager.SetSavePhases("tutorial_01;tutorial_02");                                    // "tutorial_03"
        Assert.False(GuideManager.ActiveGuide("tutorial_02", null));                              // saved: not shown again
        GuideManager.ActiveGuide("tutorial_03", null);
        // activeGuides is private and static, so reflection reads it to confirm that "tutorial_03"
        // was taken up.
        Assert.Contains("tutorial_03", (List<string>)typeof(GuideManager).GetField("activeGuides", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        GameManager.instance.GoTutorial(null, false);                                            // InGame "GuideStage"
        Engine.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(GAME_TYPE.TUTORIAL, GameManager.instance.gameType);
        // The tutorial's own team A player is named "myTeam".
        Assert.Equal("myTeam", GameManager.instance.team[TEAM.A].GetActiveCPlayer().playerName);
    }

    [Fact]
    public void ResultUiTestOpensTheResultScreenWithTheLiveRewards()
    {
        Scene<ResultUiTest>();
        // Starting the scene alone makes the result screen the current UI.
        Assert.IsType<UIInGameResultUi>(UIManager.instance.GetCurrUi());
        Assert.Equal("common_07", GameManager.instance.live_win_id);
    }

    [Fact]
    public void PassiveSkillTestStrokesDamageTheOtherSide()
    {
        var scene = Scene<PassiveSkillTest>();
        // The scene's private "list" has to hold exactly two characters, attacker first.
        var list = (List<PassiveSkillTest.SkillTestCharacter>)Get(scene, "list");
        Assert.Equal(2, list.Count);
        var atker = list[0];
        var enemy = list[1];
        // The attacker starts alive and at full calculated health.
        Assert.True(atker.health > 0 && atker.health == atker.controller.calculateStat.health);
        float before = enemy.health;                                                             // "Stroke Turn": A strikes B
        var judge = atker.PostCalculateJudge(JUDGEMENT.GOOD, false).Key;
        // The buff check comes before the damage is worked out, as in the scene's stroke turn.
        atker.CheckBuffCondition(1, false, 0, 0, -1, 10f);
        enemy.ApplyDamage(atker.CalculatedAttack(judge), atker.synastry);
        Assert.True(enemy.health < before);
        for (int i = 0; i < 3; i++) atker.ApplyLeaderDamage();                                   // 3 x 34 % of max
        // Three hits of 34 % add up to 102 % of the maximum, and health ends at exactly 0, not
        // below.
        Assert.Equal(0f, atker.health);
    }

    [Fact]
    public void InGameUiTestSetsUpTheLiveHudAndItsChancePointButtonsMoveTheGauges()
    {
        Fresh("InGameUiTest");
        Table();
        // The UI manager exists before the scene wakes, and the test checks below that the scene
        // took this same one.
        var ui = Scene<UI_InGameManager>(u => Wire(u));
        var scene = Scene<InGameUiTest>();
        // Start stops at the first ClientPlayer.BuildCharacters (the character model prefab is absent headless).
        var team = GameManager.instance.team;
        Assert.Same(ui, scene._uiMgr);
        Assert.Equal(GAME_TYPE.PVE, GameManager.instance.gameType);
        Assert.Equal(30f, team[TEAM.A].chancePoint);
        Assert.Equal(50f, team[TEAM.B].chancePoint);
        Engine.Frames(30);
        // The gauges read chancePoint / 100: 30 becomes 0.3, compared to three decimal places
        // after 30 frames.
        Assert.Equal(0.3f, ui.UI_A_ChancePoint.value, 3);
        team[TEAM.A].chancePoint += 10;                                                          // "chancepoint add"
        team[TEAM.B].chancePoint += 10;
        scene._uiMgr.ChancePoint(true, team[TEAM.A].chancePoint, null);
        scene._uiMgr.ChancePoint(false, team[TEAM.B].chancePoint, null);
        Engine.Frames(30);
        Assert.Equal(0.4f, ui.UI_A_ChancePoint.value, 3);
        // After adding 10 points to each team, 40 and 60 read as 0.4 and 0.6.
        Assert.Equal(0.6f, ui.UI_B_ChancePoint.value, 3);
        team[TEAM.A].teamScore++;                                                                // "add score A": the score label
        scene._uiMgr.Score(team[TEAM.A].isMyTeam, team[TEAM.A].teamScore);
        // The score label shows the team score as plain text.
        Assert.Equal(team[TEAM.A].teamScore.ToString(), ui.UI_A_Score.text);
    }

    [Fact]
    public void AttackTestPlacesItsCharacterUntilTheModelLoads()
    {
        Fresh("AttackTest");
        var table = Table();
        var scene = Scene<AttackTest>(s => Wire(s));
        // Start stops at SetCostume -> SetCharacter (the character model prefab is absent headless),
        // before the dropdowns that PlayAttack reads are filled.
        Assert.Same(table, Get(scene, "_table"));
        Assert.Same(BallManager.instance, Get(scene, "_ballMgr"));
        var character = (Character)Get(scene, "_testChar");
        Assert.Equal("yuna", character.char_Id);
        // The placed character is "yuna" at level 1.
        Assert.Equal(1, character.level);
    }

    [Fact]
    public void AnimationTestManagerHidesTheTableAndPlacesItsCharacter()
    {
        Fresh("AnimationTest");
        var table = Table();
        var scene = Scene<AnimationTestManager>(s => Wire(s));
        // Start stops at SetCharacter (the character model prefab is absent headless), before the dropdowns are filled.
        Assert.False(table.centerTable.activeSelf);
        var character = (CharacterBase)Get(scene, "_testChar");
        Assert.Equal("yuna", character.char_Id);
        // Its character is placed under the table's A_Left_Char.
        Assert.Same(table.A_Left_Char, character.transform.parent);
    }

    [Fact]
    public void HitControllerTestTakesTheSceneHitControllerBeforeItsCharacter()
    {
        Fresh("HitControllerTest");
        Table();
        // The hit controller is made before the scene, and the test checks below that the scene's
        // inputController is this one.
        var hit = Scene<InGame_HitController>();
        var scene = Scene<HitControllerTest>(s => Wire(s));
        // Start takes "pang"'s random costume, racket and skills from the tables, then stops at SetCostume -> SetCharacter
        // (the character model prefab is absent headless).
        Assert.Equal("pang", ((Character)Get(scene, "_testChar")).char_Id);
        Assert.Same(hit, scene.inputController);
        Assert.Same(BallManager.instance, Get(scene, "_ballMgr"));
        Assert.Contains(GameInstance.instance.myInfo.my_characters, c => c.char_id == "pang");   // MyInfoInit's fake player
    }

    [Fact]
    public void SkillPreviewTestHidesThePreviewAndItsButtonShowsTheTable()
    {
        Fresh("SkillPreviewTest");
        var table = Table();
        var preview = Scene<SkillPreviewUi>(u => Wire(u));
        Scene<SkillPreviewTest>();
        Assert.False(preview.Panel_SkillPreview.gameObject.activeSelf);
        // The preview panel and the centre table are both hidden before the preview button is
        // pressed.
        Assert.False(table.centerTable.activeSelf);
        // "preview": DoAction stops at SetCostume -> SetCharacter (the character model prefab is absent headless).
        Assert.Throws<ArgumentException>(() => SkillPreviewUi.Show(true));
        // The table is shown again even though Show throws, so that step runs before the throw.
        Assert.True(table.centerTable.activeSelf);
        // The preview's character is "yuna".
        Assert.Equal("yuna", ((Character)Get(preview, "_testChar")).char_Id);
    }

    [Fact]
    public void MatchingUiTestOpensTheMatchingScreenWithMyInfoAfterTheFade()
    {
        Fresh("MatchingUiTest");
        EffectScreenController._ScreenEventQueue.Clear();                                        // a stalled fade left by another test's scene
        // The canvas carries the "MainCanvas" tag.
        var canvas = new GameObject("MainCanvas") { tag = "MainCanvas" };
        var matching = Wire(Child(canvas, "Matching").AddComponent<UISectionSMatchingManagement>());
        matching.livePlayerInfo = new GameObject[0];
        Tabs(matching);
        // The section starts hidden, so its activation below shows that the scene opened it.
        matching.gameObject.SetActive(false);
        Scene<MatchingUiTest>();
        Engine.Until(() => UIManager.instance.GetCurrUi() == matching);
        Assert.True(matching.gameObject.activeSelf);
        Assert.Equal("dddd", matching.myPlayerName.text);                                          // MyInfoInit's fake player
        // The fan count is formatted with GameUtil.Number and put in parentheses.
        Assert.Equal("(" + GameUtil.Number(5975) + ")", matching.myPlayer_fan.text);                // MyInfoInit's exp
        Engine.Frames(40);                                                                        // OnEnableUI fades back in after 0.5 s
        // Waiting until the fade queue is empty keeps this test's fade-in from running on into the
        // next test.
        Engine.Until(() => EffectScreenController._ScreenEventQueue.Count == 0);
    }
}
