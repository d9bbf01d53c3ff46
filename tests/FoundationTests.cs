/*
 * Tests the game's base services by driving them directly: the singleton lookup, child and prefab
 * creation under a parent, delayed callbacks, one request's round trip and how its answer is
 * applied, option loading from PlayerPrefs and the system culture, rally judgement scoring, and
 * vibration on match status messages. Engine.Boot, Engine.SignIn, Engine.Frames and Engine.Until
 * set up and advance the shared engine state. GameInstance.instance and the other singletons carry
 * over between steps, so several tests reset the fields they depend on before asserting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using Xunit;

/// <summary>
/// The foundation the jobs rest on, through the first commit's own code: Singleton, GameUtil.AddChild,
/// CoroutineUtil, the P_* round trip through NetManager, PlayerOption over PlayerPrefs, judgement arithmetic,
/// TEAM's sides, ENET_ERRORCODE success/error in a NetInterfaceApi callback, the match status vibration.
/// </summary>
public class FoundationTests
{
    /// <summary>
    /// An empty Singleton subtype, so the base class's instance lookup is tested with no behaviour
    /// of its own.
    /// </summary>
    class Probe : Singleton<Probe> { }
    /// <summary>
    /// An empty component, used as the thing to add and as the coroutine runner.
    /// </summary>
    class Host : MonoBehaviour { }

    [Fact]
    public void SingletonKeepsTheFirstInstanceFindsAnotherWhenItDiesAndCreatesOneWhenNoneIsLeft()
    {
        var first = new GameObject("first").AddComponent<Probe>();
        var second = new GameObject("second").AddComponent<Probe>();
        // With two Probes present, instance keeps the one added first.
        Assert.Same(first, Probe.instance);

        // DestroyImmediate removes the object now, so the next instance read sees it gone; Destroy
        // would wait until the end of the frame.
        UnityEngine.Object.DestroyImmediate(first.gameObject);
        Assert.Same(second, Probe.instance);

        UnityEngine.Object.DestroyImmediate(second.gameObject);
        // No Probe is left, so reading instance creates one; its object is named "_" plus the type
        // name, here "_FoundationTests+Probe", because Probe is nested.
        Probe made = Probe.instance;
        Assert.True(made != null);
        Assert.Equal("_" + typeof(Probe), made.gameObject.name);
        // A second read returns the created instance rather than making another.
        Assert.Same(made, Probe.instance);

        // GameManager's init adds its services with AddChild; their Awake makes them the singletons.
        Engine.Boot();
        Assert.Same(GameManager.instance.transform, SceneLoadingManager.instance.transform.parent);
        Assert.Equal("SceneLoadingManager", SceneLoadingManager.instance.gameObject.name);
    }

    [Fact]
    public void AddChildPutsANewObjectOrAPrefabCloneUnderTheParentWithItsLayerAndAResetTransform()
    {
        var parent = new GameObject("parent");
        parent.layer = 5;
        parent.transform.position = new Vector3(3, 4, 5);

        // The generic overload names the new object after the type's full name, which for a nested
        // class is "FoundationTests+Host".
        Host host = GameUtil.AddChild<Host>(parent, false);
        Assert.Equal("FoundationTests+Host", host.gameObject.name);
        Assert.Same(parent.transform, host.transform.parent);
        Assert.Equal(5, host.gameObject.layer);
        // The world position equals the parent's (3,4,5), so the child's local position was reset
        // to zero.
        Assert.Equal(new Vector3(3, 4, 5), host.transform.position);
        Assert.Equal("named", GameUtil.AddChild(parent, "named").name);

        var prefab = new GameObject("prefab");
        prefab.transform.position = new Vector3(9, 9, 9);
        new GameObject("inner").transform.SetParent(prefab.transform);
        // The prefab sits at (9,9,9) and has its own child; the clone must land at local zero,
        // take the parent's layer 5, and keep "inner".
        GameObject clone = GameUtil.AddChild(parent, prefab);
        Assert.NotSame(prefab, clone);
        Assert.Same(parent.transform, clone.transform.parent);
        Assert.Equal(Vector3.zero, clone.transform.localPosition);
        Assert.Equal(5, clone.layer);
        Assert.NotNull(clone.transform.Find("inner"));
    }

    [Fact]
    public void CoroutineUtilRunsItsCallbackAfterTheWaitOrAtOnceForZeroAndNotWhenStopped()
    {
        // Fixes timeScale at 1 so the scaled time in the frame steps below counts in full against
        // the 0.5 second wait.
        Time.timeScale = 1f;
        Host host = new GameObject("host").AddComponent<Host>();
        int zero = 0, later = 0, stopped = 0, endOfFrame = 0;

        // A zero wait runs the callback at once and starts no coroutine, so the return value is
        // null.
        Assert.Null(CoroutineUtil.WaitForSeconds(host, 0f, () => zero++));
        Assert.Equal(1, zero);

        CoroutineUtil.WaitForSeconds(host, 0.5f, () => later++);
        // The coroutine is stopped before any frame runs, so its callback never fires.
        host.StopCoroutine(CoroutineUtil.WaitForSeconds(host, 0.5f, () => stopped++));
        CoroutineUtil.WaitForEndOfFrame(host, () => endOfFrame++);
        Assert.Equal(0, endOfFrame);
        Engine.Frames(1, 0.1f);
        Assert.Equal(1, endOfFrame);
        // At 0.1 per frame, four frames give 0.4 of the 0.5 second wait, so later is still 0; two
        // more reach 0.6 and fire it.
        Engine.Frames(3, 0.1f);
        Assert.Equal(0, later);
        Engine.Frames(2, 0.1f);
        Assert.Equal(1, later);
        Assert.Equal(0, stopped);
    }

    [Fact]
    public void ARequestGoesOutThroughNetManagerAndTheAnswerIsReadBackOnSuccessButNotOnAnError()
    {
        Engine.SignIn("foundation-nick");
        GameInstance.instance.myInfo.change_nick = -1; // a free rename: no local price check
        string before = GameInstance.instance.myInfo.nick;

        P_ChangeNick.ResCallback answer = null;
        // The stale token makes the server answer EC_NOT_EXIST_USER, and the nick must stay as
        // before: the answer is applied only on success.
        var bad = new P_ChangeNick.Req { nick = "Rejected", token = "stale" };
        NetInterfaceApi.instance.ChangeNick(bad, res => answer = res);
        Engine.Until(() => answer != null);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_USER, answer.result);
        Assert.Equal(before, GameInstance.instance.myInfo.nick);
        Engine.Frames(2);

        answer = null;
        NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Renamed" }, res => answer = res);
        Engine.Until(() => answer != null);
        Assert.Equal(ENET_ERRORCODE.SUCCESS, answer.result); // the spelling UILobby checks
        Assert.Equal("Renamed", GameInstance.instance.myInfo.nick);

        // A body the server leaves fields out of keeps the nested objects the callbacks read.
        var parsed = JsonUtility.FromJson<P_SignIn.Res>("{\"result\":" + (int)ENET_ERRORCODE.EC_NOT_EXIST_USER + "}");
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_USER, parsed.result);
        Assert.NotNull(parsed.player_info);
        Assert.Equal(-1, parsed.server_info.version);
    }

    [Fact]
    public void PlayerOptionLoadsTheSavedUuidFromPlayerPrefsAndTheLanguageFromTheSystem()
    {
        // A uniquely named file, set as UNITY_PLAYERPREFS below, is where PlayerPrefs reads from,
        // so this test's saved uuid cannot clash with another run.
        string file = Path.Combine(Path.GetTempPath(), "foundation-prefs-" + Guid.NewGuid().ToString("N") + ".json");
        string oldFile = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        CultureInfo oldCulture = CultureInfo.CurrentUICulture;
        try
        {
            File.WriteAllText(file, "{\"uuid\":\"saved-device\"}");
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file);
            PlayerOption.LoadOption();
            Assert.Equal("saved-device", PlayerOption.UUID);

            // With the key gone, LoadOption falls back to GameInstance.GetUUID().
            PlayerPrefs.DeleteKey("uuid");
            PlayerOption.LoadOption();
            Assert.Equal(GameInstance.GetUUID(), PlayerOption.UUID);

            CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
            Assert.Equal(LANGUAGE_TYPE.KOREAN, PlayerOption.GetLanguage());
            // A culture with no language of its own, such as fr-FR, falls back to ENGLISH.
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal(LANGUAGE_TYPE.ENGLISH, PlayerOption.GetLanguage());
        }
        finally
        {
            // Restores the culture and the variable and deletes the file, so later tests see the
            // earlier setup.
            CultureInfo.CurrentUICulture = oldCulture;
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", oldFile);
            File.Delete(file);
        }
    }

    /// <summary>
    /// Builds side A and side B, each with one player holding one level-1 "yuna" character with
    /// chance 30; BuildCharacters runs before AddPlayer.
    /// </summary>
    static Dictionary<TEAM, Team> Match()
    {
        var teams = new Dictionary<TEAM, Team>();
        foreach (TEAM side in new[] { TEAM.A, TEAM.B })
        {
            var player = new ServerPlayer();
            player.playerInfo.equip_characters.Add(new CharacterInfo_Detail { char_id = "yuna", level = 1, slot = 0, hp = 100, chance = 30 });
            player.BuildCharacters();
            teams[side] = new Team { teamSide = side };
            teams[side].AddPlayer(player);
        }
        return teams;
    }

    [Fact]
    public void JudgementScoresAFailForTheOtherSideAndChargesTheHitterByTheJudgeTables()
    {
        Engine.Boot();
        Dictionary<TEAM, Team> teams = Match();
        // A FAIL gives the point to the other side, which is the returned team.
        Assert.Equal(TEAM.B, GameInstance.instance.Judgement(new ReqUserAttack { team = TEAM.A, seq = 1, judge = JUDGEMENT.FAIL }, teams));
        Assert.Equal(TEAM.A, GameInstance.instance.Judgement(new ReqUserAttack { team = TEAM.B, seq = 1, judge = JUDGEMENT.FAIL }, teams));

        // The gain is judgeChanceValue[judge] + (int)(chance 30 * judgeStatChanceValue[judge]).
        Assert.Equal(TEAM.DEFAULT, GameInstance.instance.Judgement(new ReqUserAttack { team = TEAM.B, seq = 1, judge = JUDGEMENT.PERFECT }, teams));
        // PERFECT from an empty chance bar adds 41, and the return is DEFAULT because no point is
        // scored.
        Assert.Equal(20 + 21, teams[TEAM.B].chancePoint);
        GameInstance.instance.Judgement(new ReqUserAttack { team = TEAM.B, seq = 2, judge = JUDGEMENT.GOOD }, teams);
        // GOOD adds 4 + 28 on top of 41, for 73; each judgement also increments its own counter on
        // the active player.
        Assert.Equal(41 + 4 + 28, teams[TEAM.B].chancePoint);
        Assert.Equal(1, teams[TEAM.B].GetActivePlayer().judgementCnt.perfectCnt);
        Assert.Equal(1, teams[TEAM.B].GetActivePlayer().judgementCnt.goodCnt);

        // Both sides at full chance: a rally goes on from GOOD up; below GOOD it is a fail for the hitter.
        teams[TEAM.A].chancePoint = teams[TEAM.B].chancePoint = 100f;
        var great = new ReqUserAttack { team = TEAM.A, seq = 2, judge = JUDGEMENT.GREAT };
        Assert.Equal(TEAM.DEFAULT, GameInstance.instance.Judgement(great, teams));
        // Judgement writes the outcome back into the request: a GREAT at full chance becomes a
        // RALLY.
        Assert.Equal(ATTACK_PATTERN.RALLY, great.attack_pattern);
        var bad = new ReqUserAttack { team = TEAM.B, seq = 3, judge = JUDGEMENT.BAD, fail_reason = JUDGEMENT_FAIL.ENOUGH_SPEED };
        Assert.Equal(TEAM.A, GameInstance.instance.Judgement(bad, teams));
        Assert.Equal(JUDGEMENT.FAIL, bad.judge);
        // A BAD at full chance is rewritten on the request to FAIL, and its reason is replaced
        // with NOT_ENOUGH_SPEED.
        Assert.Equal(JUDGEMENT_FAIL.NOT_ENOUGH_SPEED, bad.fail_reason);
    }

    [Fact]
    public void TheMatchStatusMessageVibratesItsDataVibRowAndARallyOnlyOnce()
    {
        Engine.Boot();
        var go = new GameObject("UI_InGameManager");
        go.SetActive(false);                                  // the HUD's status step alone
        var hud = go.AddComponent<UI_InGameManager>();
        int pulses = 0;
        // Each log message whose text is exactly "Handheld.Vibrate" counts as one pulse.
        Application.LogCallback count = (text, stack, type) => { if (text == "Handheld.Vibrate") pulses++; };
        Application.logMessageReceived += count;
        try
        {
            hud.SetStatusMessage(ATTACK_PATTERN.SERVE);
            Engine.Frames(2);
            // SERVE causes no vibration.
            Assert.Equal(0, pulses);

            // The expected pulse count is the loop value of row 7 of Data_VibInfo, parsed from its
            // string.
            int loop = int.Parse(DataManager.Instance.GetData<Data_VibInfo>(7).loop);
            hud.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_FIRST);   // Data_Vib row 7
            Engine.Until(() => pulses >= loop);
            // The real-time sleep and extra frames leave room for surplus pulses, so the equality
            // shows row 7 vibrated exactly loop times.
            System.Threading.Thread.Sleep(300);
            Engine.Frames(5);
            Assert.Equal(loop, pulses);

            hud.SetStatusMessage(ATTACK_PATTERN.RALLY);                // row 9, then the rally holds every later message
            Engine.Until(() => pulses > loop);
            System.Threading.Thread.Sleep(300);
            Engine.Frames(5);
            // Snapshot after the rally's own pulses; the later message must add none.
            int afterRally = pulses;
            hud.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_FIRST);
            System.Threading.Thread.Sleep(300);
            Engine.Frames(5);
            Assert.Equal(afterRally, pulses);
        }
        finally
        {
            // Unsubscribes, so the counter does not outlive the test.
            Application.logMessageReceived -= count;
            UnityEngine.Object.Destroy(go);
        }
    }
}
