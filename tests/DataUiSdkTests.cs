using System;
using System.Collections.Generic;
using System.Reflection;
using Network;
using Network.Packet;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tables, server clock and scene loading, the UI framework and the SDK stand-ins, each through the first
/// commit's code that uses them.
/// </summary>
public class DataUiSdkTests
{
    // ---- tables, server clock, scene loading ----

    [Fact]
    public void ALiveEventBuildsBothTeamsFromTheTablesAndLoadsTheMatchScene()
    {
        SignIn("datauisdk-live");
        GameManager gm = GameManager.instance;
        gm.GoLiveEvent("live_event_04");
        Engine.Until(() => SceneLoadingManager.instance.GetLoadedSceneName() == "03.InGame");

        ClientPlayer me = gm.GetMyTeam().GetActiveCPlayer(), enemy = gm.GetOtherTeam().GetActiveCPlayer();
        Assert.Equal(TEAM.A, gm.GetMyTeamSide());
        Assert.Equal(GameInstance.instance.myInfo.nick, me.playerName);
        Assert.Equal(PLAYER_DECISION_STATE.USER, me.playerDecision);
        Assert.Equal("cena", enemy.playerName);                      // Enemy row liveEvent_04
        Assert.Equal(PLAYER_DECISION_STATE.AI, enemy.playerDecision);
        Assert.Equal("Live event 2", gm.live_event_name);
        Assert.Equal("live_cond_desc_07", gm.live_desc_event[0]);   // its win condition common_07
        Assert.Equal(1, gm.mapIdx);

        // An id the table does not have changes neither the teams nor the scene asked for.
        gm.GoLiveEvent("no_such_event");
        Assert.Equal("no_such_event", gm.live_id);
        Assert.Same(enemy, gm.GetOtherTeam().GetActiveCPlayer());
        Assert.Equal("03.InGame", SceneLoadingManager.instance.GetCurrSceneId());
    }

    [Fact]
    public void ResumingInTheLobbyAfterTheServerDayRolledOverAsksForARestart()
    {
        Engine.Boot();
        GameManager gm = GameManager.instance;
        SceneLoadingManager.instance.LoadScene("02.Main");
        Engine.Frames(1);
        GameInstance.instance.tomorrowUTC = 2000;
        try
        {
            GameInstance.instance.curUTC = 1000;                    // the server time the last answer brought
            PauseAndResume(gm);
            Assert.True(gm.keep_alive_check);                       // same day: nothing

            GameInstance.instance.curUTC = 2000;
            // OverTimePopup stops the keep-alive, then pushes its popup, whose prefab is not here.
            Assert.IsType<ArgumentException>(Record.Exception(() => PauseAndResume(gm)).GetBaseException());
            Assert.False(gm.keep_alive_check);
        }
        finally
        {
            gm.keep_alive_check = true;
        }
    }

    [Fact]
    public void TheTopBarShowsTheTierOfThePlayerLevelFromTheLevelTable()
    {
        SignIn("datauisdk-tier");
        UI_top top = NewTopBar();
        GameInstance.instance.myInfo.level = 5;
        GameInstance.instance.myInfo.exp = 500;
        top.SettingTier();
        Assert.Equal("tier_5", top.player_tier.sprite.name);        // icon_res "Icon/tier_5"
        Assert.Equal("500", top.player_fan.text);
        Assert.Equal("-", top.player_rank.text);                    // no league rank yet

        GameInstance.instance.myInfo.level = 99;                    // no row: the bar stays as it was
        top.SettingTier();
        Assert.Equal("tier_5", top.player_tier.sprite.name);
    }

    [Fact]
    public void ALiveConditionNoticeIsFilledIntoItsLanguageRow()
    {
        Engine.Boot();
        // As the live screen does: the condition's values, then the notice keys of the event.
        string[] args = GameUtil.GetWinConditionDesc("common_07");
        Assert.Equal(new[] { "3", "" }, args);
        Assert.Equal("Use 3 backhand skills\n", GameUtil.GetLiveNotices(new[] { "live_cond_desc_07", "", "" }, args));
        Assert.Equal("\n", GameUtil.GetLiveNotices(new[] { "live_cond_desc_07", "" }, new string[0]));   // too few args
    }

    // ---- UI framework ----

    [Fact]
    public void TheLobbyOpensTheMainScreenAndItsTabReachesTheLobbyMenuRouting()
    {
        SignIn("datauisdk-lobby");
        GameInstance.instance.myInfo.my_decks[0].deck_characters.Clear();   // character models are prefabs: none here
        SceneLoadingManager.instance.LoadScene("02.Main");
        Engine.Frames(1);
        NewTopBar();
        new GameObject("Guide").AddComponent<OutGameGuideManager>().table_info = new OutGameGuideManager.OutGameGuideTable[0];
        NewBackgrounds();
        UISectionMainManagement main = NewTabScreen<UISectionMainManagement>();

        var lobby = Inactive("Lobby").AddComponent<LobbyManager>();
        lobby.charPos = new[] { new GameObject("p0").transform, new GameObject("p1").transform, new GameObject("p2").transform };
        lobby.setPos = lobby.charPos;
        lobby.gameObject.SetActive(true);                            // Awake opens the main screen

        Assert.Same(main, UIManager.instance.GetCurrUi());
        Assert.Equal(UiId.UISectionMainManagement, main.uiId);

        UISectionShopManagement shop = NewTabScreen<UISectionShopManagement>();
        // The "Shop" tab sends Button_Shop; the lobby's callback opens the shop, whose own OnInit then
        // reads scene content (its "Show" object, tab art) that is not here.
        Exception e = Record.Exception(() => main.Show(1));
        Assert.True(e == null || e.GetBaseException().TargetSite.DeclaringType == typeof(UISectionShopManagement), "" + e);
        Assert.False(main.gameObject.activeSelf);
        Assert.Equal(UiId.UISectionShopManagement, UIManager.instance.GetCurrUiId());
        Assert.Same(shop, UIManager.instance.GetCurrUi());
    }

    [Fact]
    public void TheQuitPopupFillsItsLabelsFromTheLanguageRowsWithItsArguments()
    {
        Engine.Boot();
        var go = new GameObject("Popup_Quit");
        go.SetActive(false);                                  // its Build alone, as PopupManager calls it
        var popup = go.AddComponent<Popup_Quit>();
        popup.title = go.AddComponent<MultiLanguageLabel>();
        popup.content = new GameObject("content").AddComponent<MultiLanguageLabel>();
        popup.content_param = new GameObject("content_param").AddComponent<MultiLanguageLabel>();
        popup.secondbtn_txt = new GameObject("secondbtn_txt").AddComponent<MultiLanguageLabel>();

        popup.Build(new Popup.QuitButton { Title = "UI_Confirm", Message = "Time_day", S_First_Param = "no_such_key", SecondBtn_Txt = "" });
        Assert.Equal("OK", popup.title.text);
        Assert.Equal("no_such_key", popup.content_param.text);   // a key with no row shows as it is
        Assert.Equal("no_such_keyd ", popup.content.text);       // ... and is filled into the message's row
        Assert.Equal(string.Empty, popup.secondbtn_txt.text);

        popup.Build(new Popup.QuitButton { Message = "Time_day", S_First_Param = "3", S_Second_Param = "x" });
        Assert.Equal("3d ", popup.content.text);                 // two parameters go in raw
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void TheTopBarCountsTheGoldUpToTheNewAmount()
    {
        SignIn("datauisdk-gold");
        UI_top top = NewTopBar();
        MonetaryBase gold = GameInstance.instance.myInfo.my_monetarys.Find(x => x.ctg == "gold");
        gold.amount = 500;
        gold.buy_amount = 100;
        int cash = top.SettingCash();
        top.SettingMonetary(0, cash);
        Assert.Equal(cash.ToString("N0"), top.txtCash.text);         // unchanged: shown at once

        Engine.Frames(3);
        int shown = int.Parse(top.txtGold.text);
        Assert.InRange(shown, 1, 599);                               // on its way
        Engine.Until(() => top.txtGold.text == "600");
    }

    [Fact]
    public void TheOpponentAIEntersTheStateOfEachShotThroughItsStateMachine()
    {
        SignIn("datauisdk-ai");
        GameManager.instance.GoLiveEvent("live_event_04", isSimulate: true);
        AISimulator ai = GameManager.instance.GetOtherTeam().GetActiveCPlayer().simulator;
        var serve = new AIParam { isMyServe = true, isSimulate = true, otherTeamPattern = ATTACK_PATTERN.SERVE, isMySkillEnable = new bool[12] };
        var chance = new AIParam { isMyChance = true, isSimulate = true, otherTeamPattern = ATTACK_PATTERN.NORMAL,
            otherTeamJudgement = JUDGEMENT.PERFECT, isMySkillEnable = new bool[12] };

        Assert.Equal(JUDGEMENT.BAD, ai.GetAIInfo(serve).judgement);  // Serve: a single BAD bucket
        AIResult leader = ai.GetAIInfo(chance);                      // LeaderSkill: PERFECT, leader skill
        Assert.Equal(JUDGEMENT.PERFECT, leader.judgement);
        Assert.True(leader.isLeaderSkillAttack);
        Assert.Equal(JUDGEMENT.BAD, ai.GetAIInfo(serve).judgement);  // and back to Serve
    }

    // ---- SDK stand-ins ----

    [Fact]
    public void WithNoAccountSignedInTheIntroSignsInAsGuest()
    {
        Engine.Server();
        GameInstance.instance.myInfo.account_id = string.Empty;
        GameObject go = Inactive("Intro");
        go.AddComponent<IntroManager>().auth_Behaviour = go.AddComponent<Auth_Behaviour>();
        go.SetActive(true);
        Engine.Until(() => GameInstance.instance.myInfo.account_id == "guest");
        Assert.False(string.IsNullOrEmpty(NetManager.instance.token));
    }

    [Fact]
    public void ACashPurchaseFailsUnpaidAndIsRefusedWithoutAValidReceiptAndOnlyAGrantedOneSendsIapDone()
    {
        SignIn("datauisdk-iap");
        using (var rec = new Recorder(Engine.Server()))
        {
            GameObject go = Inactive("IAPTest");
            var screen = go.AddComponent<IAPTest>();
            screen.txtLog = go.AddComponent<Text>();
            screen.buttonText = new Text[0];
            go.SetActive(true);
            IAPManager.instance.SingleTonInit();
            Engine.Until(() => IAPManager.instance.AllProducts().Length > 0);

            screen.btnClickPurchase1000();                           // unpaid store: the purchase fails
            Engine.Until(() => screen.txtLog.text == "구매 실패 : " + PurchaseFailureReason.PurchasingUnavailable);

            StandardPurchasingModule.testPaid = true;                // paid, but no receipt validates here
            try
            {
                screen.btnClickPurchase1000();
                Engine.Until(() => screen.txtLog.text == "구매 실패 : 비정상 결제");
            }
            finally
            {
                StandardPurchasingModule.testPaid = false;
            }
            Engine.Frames(10);
            Assert.Equal(2, rec.Count("IapReady"));
            Assert.Equal(0, rec.Count("IapDone"));

            // A validated purchase (what ProcessPurchase reports): outside Android the id is the receipt.
            screen.OnProcessPurchase(true, "g_cash_01");
            Engine.Until(() => rec.Count("IapDone") == 1);
            Assert.Contains("\"receiptdata\":\"g_cash_01\"", rec.Body("IapDone"));
            Assert.Contains("\"store\":\"W\"", rec.Body("IapDone"));
        }
    }

    [Fact]
    public void APressedButtonTweensItsPositionDownAndBack()
    {
        Engine.Boot();
        var button = new GameObject("Button").AddComponent<UICustomButton>();
        button.transform.localPosition = new Vector3(0f, 10f, 0f);
        button.downPos = new Vector3(0f, -10f, 0f);

        button.OnPointerDown(new PointerEventData(null));
        Engine.Frames(5, 0.01f);
        Assert.InRange(button.transform.localPosition.y, 1f, 9f);    // half way over 0.1 s
        Engine.Frames(6, 0.01f);
        Assert.Equal(0f, button.transform.localPosition.y, 3);

        button.OnPointerUp(new PointerEventData(null));               // back to where it started
        Engine.Frames(11, 0.01f);
        Assert.Equal(10f, button.transform.localPosition.y, 3);
    }

    [Fact]
    public void AButtonThatHidesItsOwnPanelDoesNotClickAgainWhenThePanelIsShownAgain()
    {
        Engine.Boot();
        var panel = new GameObject("Panel");
        var button = Layout.Child(panel, "Close").AddComponent<UICustomButton>();
        int clicks = 0;
        button.onCustomClick.AddListener(() => { clicks++; panel.SetActive(false); });

        button.OnPointerDown(new PointerEventData(null));
        Engine.Frames(1);
        Input.ReleaseMouseButton(0);                                  // the click hides the panel before the release is seen
        button.OnPointerClick(new PointerEventData(null));
        Engine.Frames(1);
        Assert.Equal(1, clicks);

        panel.SetActive(true);
        Engine.Frames(5);
        Input.ReleaseMouseButton(0);                                  // the next tap
        Engine.Frames(2);
        Assert.Equal(1, clicks);
        UnityEngine.Object.Destroy(panel);
    }

    // ---- helpers: what a scene would hold ----

    /// <summary>
    /// Engine.SignIn with a frame on each side: NetManager forgets a finished request only on its next Update,
    /// and drops a new request of the same protocol until then.
    /// </summary>
    static void SignIn(string accountid)
    {
        Engine.Frames(1);
        Engine.SignIn(accountid);
        Engine.Frames(1);
    }

    static void PauseAndResume(GameManager gm)
    {
        MethodInfo pause = typeof(GameManager).GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.NonPublic);
        pause.Invoke(gm, new object[] { true });
        pause.Invoke(gm, new object[] { false });
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>The lobby top bar with the fields its setters write.</summary>
    static UI_top NewTopBar()
    {
        GameObject go = Inactive("UI_top");
        UI_top top = go.AddComponent<UI_top>();
        top.player_tier = Layout.Child(go, "tier").AddComponent<Image>();
        top.player_fan = Layout.Child(go, "fan").AddComponent<Text>();
        top.player_rank = Layout.Child(go, "rank").AddComponent<Text>();
        top.txtGold = Layout.Child(go, "gold").AddComponent<Text>();
        top.txtCash = Layout.Child(go, "cash").AddComponent<Text>();
        top.main_section_top_line = new GameObject("main_line");
        top.other_section_top_line = new GameObject("other_line");
        go.SetActive(true);
        return top;
    }

    /// <summary>The section backgrounds the screens switch between.</summary>
    static void NewBackgrounds()
    {
        var bg = new GameObject("Bg").AddComponent<UI_SectionBgChang>();
        bg.section_control_bg = new List<UI_SectionBgChang.SectionControlBG>();
        for (int i = 0; i < 8; i++)
        {
            var obj = new GameObject("bg" + i);
            obj.AddComponent<Image>();
            bg.section_control_bg.Add(new UI_SectionBgChang.SectionControlBG { section_obj = obj });
        }
    }

    /// <summary>A tab screen with its seven tab buttons, each with its label and outline.</summary>
    static T NewTabScreen<T>() where T : UISectionBase
    {
        GameObject go = new GameObject(typeof(T).Name);
        T screen = go.AddComponent<T>();
        Layout.Tabs(screen);
        return screen;
    }
}
