using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Network;
using Network.Protocols;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The boot of "01.Launcher" (IntroManager) and the session jobs of the lobby.</summary>
public class BootTests
{
    /// <summary>Lays out "01.Launcher" as the start does: IntroManager with its Auth_Behaviour (and what the scene wires).</summary>
    static IntroManager Launch(Action<IntroManager> wire = null)
    {
        EffectScreenController._ScreenEventQueue.Clear(); // as at a fresh start: a fade another test left unfinished would hold the loads
        SceneManager.LoadScene("01.Launcher");
        Engine.Frames(1);
        var go = new GameObject("IntroManager");
        go.SetActive(false);
        var intro = go.AddComponent<IntroManager>();
        intro.auth_Behaviour = go.AddComponent<Auth_Behaviour>();
        if (wire != null) wire(intro);
        go.SetActive(true);
        return intro;
    }

    /// <summary>"02.Main" loaded as GotoMain loads it, with the guide overlay the "Guide/GuideManager" prefab holds.</summary>
    static void Lobby(string savedPhases)
    {
        bool signedIn = false;
        GameInstance.instance.Login("boot-lobby", () => signedIn = true);
        Engine.Until(() => signedIn);
        SceneLoadingManager.instance.LoadScene("02.Main");
        Engine.Frames(1);
        var guide = new GameObject("_GuideManager");
        guide.SetActive(false);
        guide.AddComponent<GuideManager>().guideSettings = new List<GuideSetting>();
        guide.SetActive(true);
        GuideManager.SetGuideMode(true, false);
        GuideManager.SetSavePhases(savedPhases);
        GameManager.instance.keep_alive_check = true;
    }

    /// <summary>Runs the action and returns the stack traces of the exceptions logged meanwhile.</summary>
    static string Logged(Action<StringBuilder> run)
    {
        var traces = new StringBuilder();
        Application.LogCallback hook = (msg, trace, type) => { if (type == LogType.Exception) traces.Append(trace); };
        // Ahead of the game's own handler, whose popup throws here.
        Application.logMessageReceived -= EALogUtil.HandleLog;
        Application.logMessageReceived += hook;
        Application.logMessageReceived += EALogUtil.HandleLog;
        try { run(traces); }
        finally { Application.logMessageReceived -= hook; }
        return traces.ToString();
    }

    [Fact]
    public void ANewAccountIsSignedUpThenSignedIn()
    {
        Engine.SignIn("boot-test");
        Assert.False(string.IsNullOrEmpty(NetManager.instance.token));
        Assert.Equal("boot-test", GameInstance.instance.myInfo.account_id);
        Assert.Equal(3, GameInstance.instance.myInfo.my_characters.Count);
        Assert.True(GameInstance.instance.tomorrowUTC > GameInstance.instance.curUTC);
        Engine.Frames(1); // NetManager.Update clears the finished request
    }

    [Fact]
    public void TheBootTakesANewGuestToTheTutorialAndOneWithSavedPhasesToTheLobby()
    {
        var rec = new Recorder();
        Launch();
        Engine.Until(() => SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(new[] { "GateInfo", "SignIn", "SignUp", "SignIn" }, rec.Sent());
        Assert.Equal("guest", GameInstance.instance.myInfo.account_id);

        GuideManager.AddRequestPhases("tutorial_06");
        bool saved = false;
        NetInterfaceApi.instance.TutorialComplete(new P_TutorialComplete.Req { tutorial_id = GuideManager.GetRequestPhasesToString() }, r => saved = true);
        Engine.Until(() => saved);
        Launch();
        Engine.Until(() => SceneManager.GetActiveScene().name == "02.Main");
        Assert.Equal(new[] { "GateInfo", "SignIn" }, rec.Sent()[5..]);
        Assert.Contains("tutorial_06", GuideManager.GetSavedPhases());
        Engine.Until(() => EffectScreenController._ScreenEventQueue.Count == 0); // the fade-in ends
    }

    [Fact]
    public void AGateAnswerOfNeedUpgradeShowsTheStorePopupAndStopsTheBoot()
    {
        var rec = new Recorder();
        rec.server.lowestVersion = ClientVersion.Current.ToInt() + 1;
        string traces = Logged(seen =>
        {
            Launch();
            Engine.Until(() => seen.ToString().Contains("IntroManager"));   // the gate's answer pushes the popup
        });
        Assert.Contains("IntroManager", traces); // the popup's prefab is not here: its Push is what is seen
        Assert.Equal(new[] { "GateInfo" }, rec.Sent());
        Assert.Equal("01.Launcher", SceneManager.GetActiveScene().name);

        // The failed popup left the request in flight: a fresh NetManager, as NetInterfaceApi adds it, for the tests that follow.
        UnityEngine.Object.DestroyImmediate(NetManager.instance.gameObject);
        GameUtil.AddChild<NetManager>(NetInterfaceApi.instance.gameObject);
    }

    [Fact]
    public void WithTheIntroFadeTheLoginWaitsThreeSeconds()
    {
        var rec = new Recorder();
        Launch(intro => intro.introFade = intro.gameObject.AddComponent<Animation>()).introFade.clip = new AnimationClip();
        GameInstance.instance.curUTC = 0;
        Engine.Until(() => GameInstance.instance.curUTC != 0, 0f); // the gate has answered; no game time has passed
        Engine.Frames(29, 0.1f);
        Engine.Answered();
        Assert.Equal(0, rec.Count("SignIn"));
        Engine.Until(() => SceneManager.GetActiveScene().name != "01.Launcher", 0.1f);
        Assert.Equal(new[] { "GateInfo", "SignIn", "SignUp", "SignIn" }, rec.Sent());
        Engine.Until(() => EffectScreenController._ScreenEventQueue.Count == 0); // the fade-in ends
    }

    [Fact]
    public void WithNoGoogleAccountTheSignInReportsFailureSoTheGameGoesOnAsGuest()
    {
        Engine.Boot();
        var auth = new GameObject("auth").AddComponent<Auth_Behaviour>();
        bool? success = null;
        auth.OnProgressAuth = (ok, id) => success = ok;
        auth.Init(() => auth.StartGoogleLogin());
        Engine.Until(() => success.HasValue);
        Assert.False(success.Value);
    }

    [Fact]
    public void KeepAliveGoesEveryTenSecondsInTheLobbyOnlyOnceTheGuideIsComplete()
    {
        var rec = new Recorder();
        Lobby("tutorial_02");
        Engine.Answered();
        int before = rec.Count("KeepAlive");   // one may have left while the sign-in ran under an earlier test's complete guide
        Engine.Frames(50, 0.5f);
        Engine.Answered();
        Assert.Equal(before, rec.Count("KeepAlive"));

        GuideManager.SetSavePhases("tutorial_02;tutorial_06");
        var sentAt = new List<int>(); // game seconds at which each KeepAlive had arrived
        for (int second = 1; second <= 25 && sentAt.Count < 2; second++)
        {
            Engine.Frames(20, 0.05f);
            Engine.Answered();                 // a KeepAlive sent in this second has had its answer
            if (rec.Count("KeepAlive") - before > sentAt.Count)
                sentAt.Add(second);
        }
        Assert.InRange(sentAt[1] - sentAt[0], 10, 11);
    }

    [Fact]
    public void FiveMinutesWithoutATouchInTheLobbyBringsTheTimeOutPopup()
    {
        Engine.Server();
        Lobby("tutorial_02");
        string traces = Logged(seen => Engine.Frames(305, 1f));
        Assert.Contains("OverTimePopup", traces); // the popup's prefab is not here: its Push is what is seen
        Assert.False(GameManager.instance.keep_alive_check);
        GameManager.instance.keep_alive_check = true;
    }

    [Fact]
    public void EscapeInTheLobbyAsksOnceToQuitAndConfirmingQuitsTheGame()
    {
        Engine.Server();
        var escape = typeof(GameManager).GetMethod("HandleEscapeKey", BindingFlags.NonPublic | BindingFlags.Instance);
        GameManager gm = GameManager.instance;
        gm.quit_popup = null;
        SceneManager.LoadScene("01.Launcher");
        escape.Invoke(gm, null);                                  // what Update calls on Escape: not outside "02.Main"
        Assert.Null(gm.quit_popup);

        Lobby("tutorial_02;tutorial_06");
        // Popup.QuitButton is queued; its prefab is not here, so the Push is where it stops.
        Assert.Throws<TargetInvocationException>(() => escape.Invoke(gm, null));
        Popup.QuitButton asked = gm.quit_popup;
        escape.Invoke(gm, null);                                  // a second press while it is open: no second popup
        Assert.Same(asked, gm.quit_popup);
        asked.Callback(false);                                    // Popup_Quit.OnClickCancel
        Assert.Null(gm.quit_popup);
        Assert.True(Application.isPlaying);

        Assert.Throws<TargetInvocationException>(() => escape.Invoke(gm, null));
        var quit = typeof(Application).GetField("quit", BindingFlags.NonPublic | BindingFlags.Static);
        try
        {
            gm.quit_popup.Callback(true);                         // Popup_Quit.OnClickOK: Firebase sign-out, Application.Quit
            Assert.False(Application.isPlaying);
        }
        finally { quit.SetValue(null, false); }                   // the other tests go on in this same engine world
    }
}
