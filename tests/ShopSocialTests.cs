using System;
using System.Collections.Generic;
using System.Reflection;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Layout;

/// <summary>Lobby jobs: shop (with the IAP cash path), missions, live events, league, season, friends, clubs, profiles;
/// and the lobby phases of the tutorial.</summary>
public class ShopSocialTests : IDisposable
{
    /// <summary>The requests of the running test, passed on to the game-server stand-in.</summary>
    static Recorder rec;

    static void SignIn(string account)
    {
        Engine.SignIn(account);
        rec = new Recorder(Engine.Server());
    }

    public ShopSocialTests()
    {
        // NetManager frees a protocol name a frame after its answer; a test that ended on a call lets it go here.
        Engine.Frames(1);
    }

    /// <summary>The lobby objects a test laid out go with it.</summary>
    public void Dispose()
    {
        Layout.Clear();
        if (rec != null) rec.Dispose();
        rec = null;
    }

    static bool Served(string protocol)
    {
        return rec.Count(protocol) > 0;
    }

    // ---- scene helpers (Layout: the objects "02.Main" would hold) ----

    /// <summary>Signs in and lays out the lobby: Layout's common objects, UILobby, and LobbyManager with the main section.</summary>
    static void Lobby(string account)
    {
        SignIn(account);
        SceneManager.LoadScene("02.Main");          // the lobby's scene (the live and league tests leave it for "03.InGame")
        Engine.Frames(1);
        Layout.Lobby();
        Make<UILobby>("UILobby");
        Layout.LobbyManager();
    }

    /// <summary>A list view of the owner, with rows of TItem.</summary>
    static DynamicScrollView Scroll<TItem>(Component owner) where TItem : Component
    {
        return ScrollList(Child(owner.gameObject, typeof(TItem).Name + "s"), typeof(TItem));
    }

    /// <summary>Headless the popup prefab is missing, so Push throws at its Instantiate; the queued popup's OK is then pressed as its button would.</summary>
    static void PopupOk(Action open)
    {
        Assert.Throws<ArgumentException>(open);
        PopupData popup = Queued<PopupData>();
        ((Action<bool>)popup.GetType().GetProperty("Callback").GetValue(popup))(true);
    }

    // Button_Shop opens the shop: OnInit -> ReceiveShopAllList -> Net:ShopAllList (shopInfo), then the today product's
    // buy button -> Net:BuyTodayProd, the limited one's -> Net:BuyLimitedProd, the refresh button -> Net:RefreshTodayShop;
    // on the Gacha tab a random box -> Net:BuyRandomProd -> Show_RandomBox shows its reward card.
    [Fact]
    public void TheShopOpensOnTheServersListAndItsProductsAreBoughtRefreshedAndOpened()
    {
        Lobby("lobby2-shop");
        GameInstance.instance.shopInfo.today_product_list.Clear();
        var show = Root("Show");
        Make<PostProcessEffect>("PostProcessEffect");
        Make<Char_Position>("Char_Position").random_boxs = new List<GameObject> { Root("random_box") };
        var shop = Make<UISectionShopManagement>("UISectionShopManagement", false);
        shop.animLimitedFlip = new AnimationClip[2];
        shop.LimitedGroup.AddComponent<Animation>();
        shop.scrollView_GachaGold = Scroll<UIShopJewelyElement>(shop);
        var prefabs = Root("Prefabs");                           // the show_randombox prefab, out of the scene
        prefabs.SetActive(false);
        shop.show_randombox = Child(prefabs, "show_randombox");
        shop.show_randombox.AddComponent<RectTransform>();
        Wire(Wire(shop.show_randombox.AddComponent<Show_RandomBox>()).showElement).gameObject.AddComponent<Sfx>();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
        Engine.Until(() => shop.shop_enable.activeSelf);
        ShopDataInfo lists = GameInstance.instance.shopInfo;
        Assert.Equal("today", DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id == lists.today_product_list[0].shop_id).shop_category);
        Assert.Equal("gold", DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_id == lists.gold_product_list[0].shop_id).shop_category);
        Assert.Equal(0, shop.currIdx);                          // the special tab, as the list arrives
        Assert.True(shop.specialGroup.activeSelf);
        Assert.True(shop.buttons[0].button.GetComponentInChildren<CustomOutline>().enabled);

        GameInstance.instance.curUTC = 0;
        PopupOk(() => shop.OnClickBuyTodayBtn(0));
        Engine.Until(() => GameInstance.instance.curUTC != 0); // the reward popup after it is a prefab (headless stop)
        Assert.True(Served("BuyTodayProd"));

        GameInstance.instance.curUTC = 0;
        PopupOk(() => shop.OnClickBuyLimitedBtn());             // the limited card, 1 on sale
        Engine.Until(() => GameInstance.instance.curUTC != 0);
        GameInstance.instance.curUTC = 0;
        PopupOk(() => shop.OnClickRefreshTodayBtn());
        Engine.Until(() => GameInstance.instance.curUTC != 0);
        Tab(shop, 1);                                           // the Gacha tab, then the Special tab again
        Tab(shop, 0);
        Assert.True(shop.soldOut.gameObject.activeSelf);        // each bought once of once: the limited card
        Assert.True(shop.todaySoldOut[0].gameObject.activeSelf); // and today's refreshed product

        Tab(shop, 1);
        PopupOk(() => shop.OnClickListEntry(shop.scrollView_GachaGold.GetComponentsInChildren<UIShopJewelyElement>(true)[0].gameObject, 0));
        Engine.Until(() => !shop.shop_enable.activeSelf);       // the box opening takes over the screen
        Engine.Frames(1);
        var box = show.transform.GetComponentsInChildren<Show_RandomBox>(true)[0];
        box.receive_randomBox_show.AnimEvent_Impact("1");       // the opening's animation events, then the first card
        box.performance_gachya.AnimEvent_Impact("0");
        Assert.NotNull(box.showElement.icon.sprite);            // the drawn item's icon on the card
    }

    // Cash: OnClickCashListEntry -> IAPManager.IAPReady -> Net:IapReady -> store. Nothing is sold (billing unpaid), so no IapDone.
    [Fact]
    public void CashPackAsksTheServerThenTheStoreWhichDoesNotSell()
    {
        SignIn("lobby2-cash");
        IAPManager.instance.SingleTonInit();
        Engine.Frames(2);
        GameInstance.instance.shopInfo.cash_product_list = new List<ProductBase> { new ProductBase { shop_id = "cash_1", iap_id = "cash_pack_01" } };
        var shop = new GameObject("Shop").AddComponent<UISectionShopManagement>();
        bool? bought = null;
        Action<bool, string> watch = (s, id) => bought = s;
        IAPManager.instance.OnProcessPurchase += watch;
        IAPManager.instance.OnProcessPurchase += shop.OnProcessPurchase; // what the shop's OnEnableUI subscribes
        typeof(UISectionShopManagement).GetMethod("OnClickCashListEntry", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shop, new object[] { null, 0 });
        Engine.Until(() => Served("IapReady"));
        Engine.Frames(5);
        Assert.NotEqual(true, bought);
        Assert.False(Served("IapDone"));
        IAPManager.instance.OnProcessPurchase -= watch;
        IAPManager.instance.OnProcessPurchase -= shop.OnProcessPurchase;
        UnityEngine.Object.Destroy(shop.gameObject);
    }

    // Button_Mission opens the missions on the Daily tab (OnClickDailyMission: missions and point chests); a finished
    // mission's reward button (OnClickMissionBtn) -> Net:MissionReward; a reached point chest (OnClickPtReward) -> Net:MissionDailyPTReward.
    [Fact]
    public void AFinishedMissionsRewardAndAPointChestAreClaimed()
    {
        Lobby("lobby2-mission");
        GameInstance.instance.myInfo.my_missions.Find(m => m.mission_ctg == "daily").cur_complete_count = 1; // played, reward not taken
        Make<PostProcessEffect>("PostProcessEffect");
        var missions = Make<UISectionMissionManagement>("UISectionMissionManagement", false);
        missions.scrollView = Scroll<UIMissionElement>(missions);
        missions.pt_reward_group = new List<UISectionMissionManagement.PT_under_group> { new UISectionMissionManagement.PT_under_group {
            reward_obj = Child(missions.gameObject, "chest"), box_icon = Child(missions.gameObject, "box").AddComponent<Image>(),
            pt_text = Child(missions.gameObject, "pt").AddComponent<Text>(), get_reward_check = Child(missions.gameObject, "check") } };
        missions.pt_reward_arrow = new List<RectTransform> { Child(missions.gameObject, "arrow").AddComponent<RectTransform>() };
        missions.reward_element = new List<rewardElement> { Make<rewardElement>("big_reward") };
        missions.prevent_Layer.SetActive(false); // as the list leaves it
        UIManager.instance.ActiveUi(UiId.UISectionMissionManagement);

        Assert.Equal(0, missions.currIdx);                      // the Daily tab
        Assert.True(missions.daily_on.activeSelf);
        Assert.Equal("100PT", missions.pt_reward_group[0].pt_text.text);  // the daily_pt chest of Mission_achievements
        var row = Array.Find(missions.scrollView.GetComponentsInChildren<UIMissionElement>(), e => e.index == 0);
        Assert.Equal("mission_daily_01", row._missionInfo.mission_id);
        Assert.True(row.mission_getReward.gameObject.activeSelf);
        missions.OnClickMissionBtn(row);
        Engine.Until(() => missions.prevent_Layer.activeSelf); // the reward popup after it is a prefab (headless stop)
        Assert.True(Served("MissionReward"));

        missions.OnClickPtReward(0);                            // 1000 daily points reach the 100-point chest
        Engine.Until(() => GameInstance.instance.myInfo.my_daily_mission_complete_rewards.Contains("daily_pt_01"));
        // Its reward popup (RewardProduction) is a prefab: the chest's grey redraw after it is not reached headless.
    }

    // The live section opens (OnEnableUI -> ShowLiveList -> Net:LiveEventList fills the list); a tapped row
    // (OnClickListEntry) opens its popup once the stage animator has played the row's pose; then OnLiveToInGame
    // -> Net:LiveEventEnter -> GoLiveEvent -> "03.InGame".
    [Fact]
    public void ALiveFromTheListIsEnteredAndPlayed()
    {
        Lobby("lobby2-live");
        var stage = Make<Char_Position>("Char_Position");
        Wire(stage.LiveWay).pathNode.Add(Make<CameraNode>("CameraNode"));   // the camera and its path: one node
        var live = Make<UISectionLiveManagement>("UISectionLiveManagement", false);
        live.scrollView = Scroll<UILiveElement>(live);
        GameInstance.instance.liveInfo.live_event_list = new List<LiveEvent>();
        UIManager.instance.ActiveUi(UiId.UISectionLiveManagement);
        Engine.Until(() => GameInstance.instance.liveInfo.live_event_list.Count > 0);
        var row = live.scrollView.GetComponentsInChildren<UILiveElement>(true)[0];
        Engine.Frames(2);                                          // the row's countdown runs
        live.OnClickListEntry(row.gameObject, 0);
        stage.global_animator.Play(row._LiveInfo.pos_anim);        // what the animator's pose bool plays
        Engine.Until(() => live.livePopup.activeSelf);
        live.OnLiveToInGame();
        Engine.Until(() => SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(row._LiveInfo.live_id, GameManager.instance.live_id);
    }

    // Live-event rule: OnLiveToInGame enters free while free tickets remain; without them it goes to the cash check, which stops short of cash.
    [Fact]
    public void LiveEntryIsFreeWhileTicketsRemainThenNeedsCash()
    {
        SignIn("lobby2-liverule");
        var live = new GameObject("Live").AddComponent<UISectionLiveManagement>();
        var element = new GameObject("LiveElement").AddComponent<UILiveElement>();
        element._LiveInfo = DataManager.Instance.GetData<Data_LiveEventInfo>("live_event_02");
        var ev = new LiveEvent { live_id = "live_event_02", max_free_ticket_count = 3, cur_free_success_count = 3, max_cash_ticket_count = 3 };
        Set(live, "_curLiveElement", element);
        Set(live, "_curLiveEvent", ev);
        Set(live, "cash_price", 1000000);
        Assert.Throws<ArgumentException>(() => live.OnLiveToInGame()); // the popup prefab does not exist headless
        Queued<Popup.ShortageMonetary>();
        Engine.Frames(3);
        Assert.False(Served("LiveEventEnter"));
        ev.cur_free_success_count = 2;
        live.OnLiveToInGame();
        Engine.Until(() => Served("LiveEventEnter"));
        UnityEngine.Object.Destroy(live.gameObject);
        UnityEngine.Object.Destroy(element.gameObject);
    }


    // The league section result "matching" -> MatchingProcess -> Net:StartLeague -> reveal -> GoLeague(enemy) -> "03.InGame".
    [Fact]
    public void MatchingFindsALeagueOpponentAndStartsTheMatch()
    {
        Lobby("lobby2-league");
        GameInstance.instance.season_end_time = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
        NetManager.instance.league_token = "none";
        var matching = Make<UISectionSMatchingManagement>("UISectionSMatchingManagement"); // the open section
        var reveal = matching.gameObject.AddComponent<Sfx>();
        for (int i = 1; i <= 3; i++) Child(matching.gameObject, "enemy" + i);
        // What LobbyManager's Button_Season route does on the section's "matching" result (from StartMatching).
        matching.MatchingProcess(enemy => GameManager.instance.GoLeague(enemy));
        Engine.Until(() => NetManager.instance.league_token != "none");
        Engine.Until(() => reveal.eventCallback != null, 0.1f); // the reveal starts after a 4 s wait
        Assert.StartsWith("#new#", matching.enemyName.text); // a stored account's nick
        foreach (string impact in new[] { "0", "1", "2", "3" })
            reveal.AnimEvent_Impact(impact); // the reveal animation's events
        Engine.Until(() => SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(GAME_TYPE.LEAGUE, GameManager.instance.gameType);
        Racket racket = GameManager.instance.team[TEAM.B].GetActiveCPlayer().playerInfo.equip_characters[0].racket;
        Assert.Equal(DataManager.Instance.GetData<Data_RacketInfo>(racket.racket_id).base_atk, racket.atk);   // the opponent's own racket, with its stats
    }

    // Refused: the account signed in on another device, so Net:StartLeague answers EC_NOT_EXIST_USER -> its error popup.
    [Fact]
    public void ALeagueStartTheServerRefusesShowsItsError()
    {
        Lobby("lobby2-league-refused");
        GameInstance.instance.season_end_time = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
        var matching = Make<UISectionSMatchingManagement>("UISectionSMatchingManagement");
        rec.server.Handle("SignIn", JsonUtility.ToJson(new P_SignIn.Req { accountid = "lobby2-league-refused" })); // the other device's sign-in
        var queue = (List<PopupData>)Get(PopupManager.Instance, "_dialogQueue");
        int before = queue.Count;
        matching.MatchingProcess(enemy => GameManager.instance.GoLeague(enemy));
        Engine.Until(() => queue.FindLastIndex(p => p is Popup.ErrorCode) >= before); // its Push throws headless, after queueing it
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_USER, ((Popup.ErrorCode)queue.FindLast(p => p is Popup.ErrorCode)).Error_code);
    }

    // The tutorial's lobby phases: a guide step's TutorialComplete action sends the phases done; its Custom "league" action
    // -> MatchingProcess(isTutorial) -> Net:StartLeague -> reveal -> GoTutorial(enemy) -> scenario "tutorial_2".
    [Fact]
    public void TheLobbyGuideSendsItsProgressAndItsLeagueStepStartsTheSecondTutorial()
    {
        Lobby("lobby2-guide");
        var guide = Root("_GuideManager");                          // the "Guide/GuideManager" prefab's object
        guide.SetActive(false);
        guide.AddComponent<GuideManager>().guideSettings = new List<GuideSetting>();
        guide.SetActive(true);
        GuideManager.SetGuideMode(true, false);
        GuideManager.ClearRequestPhases();
        GuideManager.AddRequestPhases("tutorial_02");                // the naming step sends its phase with ChangeNick (the name kept)
        Engine.Answer<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = GameInstance.instance.myInfo.nick }, cb));
        Assert.Contains("tutorial_02", GameInstance.instance.myInfo.tutorial);
        GuideManager.AddRequestPhases("tutorial_05");
        GuideManager.DoAction(GuideActionKind.TutorialComplete);
        Engine.Until(() => Served("TutorialComplete"));
        Assert.Contains("tutorial_05", rec.Body("TutorialComplete"));

        GameInstance.instance.season_end_time = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
        var matching = Make<UISectionSMatchingManagement>("UISectionSMatchingManagement");
        var reveal = matching.gameObject.AddComponent<Sfx>();
        for (int i = 1; i <= 3; i++) Child(matching.gameObject, "enemy" + i);
        GuideManager.DoAction(GuideActionKind.Custom, "league");
        Engine.Until(() => reveal.eventCallback != null, 0.1f);     // StartLeague answered, then the 4 s wait
        Assert.Contains("\"isTutorial\":true", rec.Body("StartLeague"));
        foreach (string impact in new[] { "0", "1", "2", "3" })
            reveal.AnimEvent_Impact(impact);                          // the reveal animation's events
        Engine.Until(() => SceneManager.GetActiveScene().name == "03.InGame");
        Assert.Equal(GAME_TYPE.TUTORIAL, GameManager.instance.gameType);
        Assert.Equal("tutorial_2", GameManager.instance.GetMyTeam().GetActiveCPlayer().remoteAttacks_now.game_title);
        GuideManager.SetGuideMode(false, false);
        Engine.SignIn("lobby2-guide");                                // the next start: the account kept the phase
        Assert.Contains("tutorial_02", GameInstance.instance.myInfo.tutorial);
    }

    // Button_Achivement -> OnInit -> Net:RankingList (my row sets my league rank, endtime the league timer); each tab lists
    // its rows by rank, the league's unranked (0) last; OnClickMyProfile -> Net:UserProfile -> the profile section.
    [Fact]
    public void TheRankingShowsMyRankAndMyProfileOpens()
    {
        Lobby("lobby2-rank");
        GameInstance.instance.myInfo.league_rank = 0;
        var season = Make<UISectionSeasonManagement>("UISectionSeasonManagement", false);
        season.season_scroll_view = Scroll<UISeasonRankElement>(season);
        Make<UISectionUserProfileManagement>("UISectionUserProfileManagement", false);
        UIManager.instance.ActiveUi(UiId.UISectionSeasonManagement);
        Engine.Until(() => season.active_group.activeSelf);
        Assert.Equal(1, GameInstance.instance.myInfo.league_rank);
        Assert.Equal(0, season.currIdx);                                  // the league tab
        Engine.Frames(1);
        Assert.Matches(@"^\d+d \d+h $", season.cur_league_time.text);      // the league timer: days and hours left
        var league = (List<UserRankInfo>)Get(season, "league_ranking");   // other players' rows, as the server lists them
        var total = (List<UserRankInfo>)Get(season, "total_ranking");
        foreach (int r in new[] { 3, 0, 2 })
        {
            league.Add(new UserRankInfo { rank = r, user_seq = 900 + r, nick = "rank" + r, tier = 1 });
            if (r != 0) total.Add(new UserRankInfo { rank = r, user_seq = 900 + r, nick = "rank" + r, tier = 1 });
        }
        Func<int, string> shown = i => Row<UISeasonRankElement>(season.season_scroll_view, i).GetComponent<UISeasonRankElement>().user_nick.text;
        string me = GameInstance.instance.myInfo.nick;
        Tab(season, 1);                                                   // all-time: ranks ascending
        Assert.Equal(new[] { me, "rank2", "rank3" }, new[] { shown(0), shown(1), shown(2) });
        Tab(season, 0);                                                   // league: ranks ascending, the unranked last
        Assert.Equal(new[] { me, "rank2", "rank3", "rank0" }, new[] { shown(0), shown(1), shown(2), shown(3) });
        season.OnClickMyProfile();
        Engine.Until(() => UIManager.instance.GetCurrUiId() == UiId.UISectionUserProfileManagement);
        Assert.NotNull(UI_top.instance.user_profile_info);
    }

    // UISeasonStart.OnEnable -> Net:SeasonNoticeComplete("start") -> PlayerPrefs "season_start" = "finish".
    [Fact]
    public void SeasonStartNoticeIsConfirmed()
    {
        SignIn("lobby2-season");
        var canvas = new GameObject("MainCanvas") { tag = "MainCanvas" };
        canvas.AddComponent<RectTransform>();
        PlayerPrefs.SetString("season_start", "s1_1_1");
        var notice = new GameObject("SeasonStart");
        notice.SetActive(false);
        notice.AddComponent<RectTransform>();
        notice.AddComponent<Sfx>();
        notice.AddComponent<UISeasonStart>();
        notice.SetActive(true);
        Engine.Until(() => PlayerPrefs.GetString("season_start") == "finish");
        Assert.True(Served("SeasonNoticeComplete"));
        UnityEngine.Object.Destroy(notice);
        UnityEngine.Object.Destroy(canvas);
    }

    /// <summary>Button_Social opens the social section: OnInit -> Net:SocialInfo, then the tabs as the club state allows.</summary>
    static UISectionSocialManagement Social()
    {
        var social = Make<UISectionSocialManagement>("UISectionSocialManagement", false);
        social.club_join_scroll_view = Scroll<UIClubJoinElement>(social);
        social.club_search_scroll_view = Scroll<UIClubSearchElement>(social);
        social.user_search_scroll_view = Scroll<UIUserSearchElement>(social);
        social.friends_scroll_view = Scroll<UIFriendsElement>(social);
        social.club_member_scroll_view = Scroll<UIClubMemberElement>(social);
        social.club_change_master_scroll_view = Scroll<UIClubChangeMasterElement>(social);
        social.menu_anims = new AnimationClip[2];                                                                // the menu's open/close clips
        social.friends_scroll_view.itemPrototype.GetComponent<UIFriendsElement>().edit_check_btn.AddComponent<Image>().material = UILobby.instance.grayScale; // the row's removal check, unmarked
        social.club_search_scroll_view.itemPrototype.GetComponent<UIClubSearchElement>().club_join_btn.gameObject.AddComponent<UICustomButton>();
        social.club_chat_scroll_view.GetComponent<ScrollRect>().content = social.club_chat_grid.gameObject.AddComponent<RectTransform>(); // the chat's grid
        var line = Make<UIClubChatElement>("UIClubChatElement", false);                                         // and its row
        line.chat_bg.gameObject.AddComponent<RectTransform>().gameObject.AddComponent<Image>();
        social.club_chat_scroll_view.itme_element = line.gameObject;
        foreach (GameObject tab in new[] { social.user_search_tab, social.club_search_tab }) // the search's user/club sub-tabs
        {
            tab.AddComponent<Image>();
            Child(tab, "label").AddComponent<Text>().gameObject.AddComponent<CustomOutline>();
        }
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
        Engine.Until(() => social.active_group.activeSelf);
        return social;
    }

    /// <summary>The row of a list view that shows item i.</summary>
    static GameObject Row<T>(DynamicScrollView view, int i) where T : DynamicScrollViewItem
    {
        return Array.Find(view.GetComponentsInChildren<T>(true), e => e.index == i).gameObject;
    }

    /// <summary>Net:CreateClub as the Club create tab sends it (a free club with the first Club_Icon row's icon).</summary>
    static ClubInfo NewClub(string name)
    {
        var req = new P_CreateClub.Req { club_nick = name, join_type = "free", club_icon_id = DataManager.Instance.GetDataTable<Data_Club_IconInfo>()[0].club_icon_id };
        return Engine.Answer<P_CreateClub.ResCallback>(cb => NetInterfaceApi.instance.CreateClub(req, cb)).new_club;
    }

    // A finds B on the Search tab (user sub-tab: Net:RecommendFriendList; OnClickSearchbtn -> Net:SearchFriend) and the
    // row's add button (OnClickUserSearchListEntry) -> Net:FriendRequest; B's Net:SocialInfo lists the request, and on the
    // Friends tab its accept button (OnClickFriendsListEntry) -> Net:FriendAccept makes A a friend. Accepting a request
    // the server does not hold (one already settled) answers EC_NOT_FRIEND_REQ, and its row goes. A removal marked in edit
    // mode and cancelled in the delete popup leaves the friend's row working.
    [Fact]
    public void AFriendRequestSentFromTheSearchIsReceivedAndAccepted()
    {
        SignIn("lobby2-found");
        long b = GameInstance.instance.myInfo.user_seq;
        string found = GameInstance.instance.myInfo.nick;
        Lobby("lobby2-friend");
        long a = GameInstance.instance.myInfo.user_seq;
        string nick = GameInstance.instance.myInfo.nick;
        var social = Social();
        Tab(social, 3);
        Engine.Until(() => ((List<SearchFriendInfo>)Get(social, "reccomand_friends_list")).Exists(f => f.user_seq == b));
        social.clubOruser_nick.text = social.frinedOrclub_search_inputfield.text = found;
        social.OnClickSearchbtn();
        Engine.Until(() => social.frinedOrclub_search_inputfield.text == string.Empty);
        var results = (List<SearchFriendInfo>)Get(social, "search_friend");
        Assert.DoesNotContain(results, f => f.user_seq == a);
        int i = results.FindIndex(f => f.user_seq == b);
        UICustomButton.current = Make<UICustomButton>("user_add_friends_btn");
        social.OnClickUserSearchListEntry(Row<UIUserSearchElement>(social.user_search_scroll_view, i), i);
        Engine.Until(() => ((List<long>)Get(social, "apply_user_seq")).Contains(b));

        Lobby("lobby2-found");
        social = Social();
        var mine = GameInstance.instance.mySocialInfo;
        Assert.Equal(nick, Assert.Single(mine.res_friends, f => f.user_seq == a).nickname);
        Tab(social, 2);                                      // row 0 is the requests' header
        UICustomButton.current = Make<UICustomButton>("user_add_member_btn");
        social.OnClickFriendsListEntry(Row<UIFriendsElement>(social.friends_scroll_view, 1), 1);
        Engine.Until(() => mine.my_friends.Count == 1);
        Assert.Equal(nick, mine.my_friends[0].nickname);
        Assert.Empty(mine.res_friends);

        mine.res_friends.Add(mine.my_friends[0]);            // the settled request's row, as a screen not yet redrawn holds it
        Engine.Frames(1);                                    // NetManager lets go of the FriendAccept just answered
        var res = Engine.Answer<P_FriendAccept.ResCallback>(cb => NetInterfaceApi.instance.FriendAccept(new P_FriendAccept.Req { target_user_seq = a }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_NOT_FRIEND_REQ, res.result);
        Assert.Empty(mine.res_friends);

        social.OnClickEditBtn();                             // edit mode: A's row marked, then Edit again and Cancel in the delete popup
        UICustomButton.current = Make<UICustomButton>("edit_check_btn");
        social.OnClickFriendsListEntry(Row<UIFriendsElement>(social.friends_scroll_view, 1), 1);
        Assert.Throws<ArgumentException>(() => social.OnClickEditBtn());
        Queued<Popup.TwoButton>().Callback(false);           // its Cancel
        var profile = Make<UISectionUserProfileManagement>("UISectionUserProfileManagement", false);
        profile.user_add_friends_btn.AddComponent<UICustomButton>();
        UICustomButton.current = Make<UICustomButton>("user_profile_btn"); // A's row is still there and opens A's profile
        social.OnClickFriendsListEntry(Row<UIFriendsElement>(social.friends_scroll_view, 1), 1);
        Engine.Until(() => profile.user_nick.text == nick);
    }

    // On the Club create tab OnClickClubCreateBtn (confirmed) -> Net:CreateClub opens the new club with A as master.
    // B finds it on the Search tab's club sub-tab (OnClickSearchbtn -> Net:SearchClub) and joins it (free) from the row's
    // join button -> Net:JoinClub, Net:SocialInfo. On A's members tab B's grade-up, then kick button
    // (OnClickClubMemberListEntry, confirmed) -> Net:ChangeClubMemberGrade, Net:KickClubMember. The change-master list shows B's grade.
    [Fact]
    public void AClubIsCreatedJoinedByAnotherPlayerWhoIsPromotedThenKicked()
    {
        SignIn("lobby2-joiner");
        long b = GameInstance.instance.myInfo.user_seq;
        Lobby("lobby2-club");
        var social = Social();
        Engine.Until(() => Served("ClubList"));             // the Club join tab
        Tab(social, 1);
        social.club_create_name.text = "Lobby2";
        PopupOk(() => social.OnClickClubCreateBtn());
        Engine.Until(() => social.club_my_group.activeSelf);    // the club's screen, drawn
        var mine = GameInstance.instance.mySocialInfo;
        Assert.Equal("Lobby2", social.club_profile_club_nick.text);
        Assert.Equal("master", Assert.Single(mine.my_club_users).club_grade);
        string tag = mine.my_club.club_tag;

        Lobby("lobby2-joiner");
        social = Social();
        Tab(social, 3);
        social.ClubTabOfClubSearch();                           // the club sub-tab
        social.clubOruser_nick.text = social.frinedOrclub_search_inputfield.text = "Lobby2";
        social.OnClickSearchbtn();
        Engine.Until(() => social.frinedOrclub_search_inputfield.text == string.Empty);
        int i = ((List<ClubInfo>)Get(social, "search_club")).FindIndex(c => c.club_tag == tag);
        UICustomButton.current = Make<UICustomButton>("club_join_btn");
        social.OnClickClubSearchListEntry(Row<UIClubSearchElement>(social.club_search_scroll_view, i), i);
        Engine.Until(() => social.club_my_group.activeSelf);
        Assert.Equal(2, GameInstance.instance.mySocialInfo.club_state);

        Lobby("lobby2-club");
        social = Social();
        Tab(social, 5);
        Func<ClubUserInfo> joiner = () => GameInstance.instance.mySocialInfo.my_club_users.Find(u => u.user_seq == b);
        Assert.NotNull(joiner());
        social.OnClickChangeClubMaster();                       // the change-master list: B, a normal member, with the normal badge
        Assert.True(Row<UIClubChangeMasterElement>(social.club_change_master_scroll_view, 0).GetComponent<UIClubChangeMasterElement>().club_user_normal.activeSelf);
        i = ((List<ClubUserBase>)Get(social, "club_user_base_info")).FindIndex(u => u.user_seq == b);
        Action<string> press = button =>
        {
            UICustomButton.current = Make<UICustomButton>(button);
            PopupOk(() => social.OnClickClubMemberListEntry(Row<UIClubMemberElement>(social.club_member_scroll_view, i), i));
        };
        press("upgrade_member_btn");
        Engine.Until(() => joiner().club_grade == "submaster");
        press("kick_member_btn");
        Engine.Until(() => joiner() == null);
    }

    // Club chat: on the My Club tab OnClickChatBtn opens the phone keyboard; once its user finishes it, OnUpdate
    // -> Net:ClubChat (once: the keyboard is dropped), and a cancelled one sends nothing. The other member's tab
    // (SettingChat -> Net:ChatList) reads the line; a release at the grid's top asks for older lines (UpdateClubChat).
    [Fact]
    public void AClubChatLineTypedOnTheKeyboardIsSentOnceAndReadByTheOtherMember()
    {
        SignIn("lobby2-chatter");
        string tag = NewClub("Chat").club_tag;
        Lobby("lobby2-listener");
        Engine.Answer<P_JoinClub.ResCallback>(cb => NetInterfaceApi.instance.JoinClub(new P_JoinClub.Req { club_tag = tag }, cb));

        Lobby("lobby2-chatter");
        var social = Social();
        Tab(social, 4);
        social.OnClickChatBtn();
        TouchScreenKeyboard.shown.text = "hello";
        TouchScreenKeyboard.shown.Finish(true);
        Engine.Until(() => Served("ClubChat"));
        Engine.Frames(2);
        Assert.Equal(1, rec.Count("ClubChat"));
        Func<ChatData, string> said = line => JsonUtility.FromJson<NormalChat>(line.content).content;
        Engine.Until(() => GameInstance.instance.mySocialInfo.chat_data.Exists(l => said(l) == "hello"));
        social.OnClickChatBtn();
        TouchScreenKeyboard.shown.text = "unsent";
        TouchScreenKeyboard.shown.Finish(false);
        Engine.Frames(3);
        Assert.Equal(1, rec.Count("ClubChat"));

        Lobby("lobby2-listener");
        social = Social();
        Tab(social, 4);
        Engine.Until(() => social.club_chat_grid.GetComponentInChildren<UIClubChatElement>() != null);
        Assert.Equal("hello", said(Assert.Single(GameInstance.instance.mySocialInfo.chat_data)));
        Assert.Equal("hello", social.club_chat_grid.GetComponentInChildren<UIClubChatElement>().chat_content.text);
        Engine.Frames(1);                                    // NetManager lets go of the ChatList just answered
        Input.ReleaseMouseButton(0);
        Engine.Until(() => Served("ChatList") && rec.Body("ChatList").Contains("\"start_idx\":1"));
    }

    // A club made by Net:CreateClub; the club profile's OnEnableUI -> Net:ClubProfile shows its name, icon and level,
    // and its member row with the member's tier.
    [Fact]
    public void TheClubProfileShowsTheClub()
    {
        Lobby("lobby2-clubprofile");
        UI_top.instance.click_club_tag = NewClub("Profiled").club_tag;
        var profile = Make<UISectionClubProfileManagement>("UISectionClubProfileManagement", false);
        profile.club_user_ScrollView = Scroll<UIClubProfileElement>(profile);
        UIManager.instance.ActiveUi(UiId.UISectionClubProfileManagement);
        Engine.Until(() => profile.club_level.text != string.Empty);
        Assert.Equal("Profiled", profile.club_nick.text);
        Assert.Equal("Lv " + DataManager.Instance.GetDataTable<Data_Club_LevelInfo>()[0].current_level, profile.club_level.text);
        Assert.NotNull(profile.club_icon.sprite);
        Assert.Equal(GameInstance.instance.myInfo.nick, Row<UIClubProfileElement>(profile.club_user_ScrollView, 0).GetComponent<UIClubProfileElement>().user_nick.text);
    }

    // Net:UserProfile for another player (what a profile button sends) opens the profile section as its answer is
    // handed on; the profile's OnClickAddFriendsBtn -> Net:FriendRequest greys the button.
    [Fact]
    public void AnotherPlayersProfileOpensWithItsAddFriendButtonThatSendsFriendRequest()
    {
        SignIn("lobby2-seen");
        long seen = GameInstance.instance.myInfo.user_seq;
        string nick = GameInstance.instance.myInfo.nick;
        Lobby("lobby2-profile");
        var profile = Make<UISectionUserProfileManagement>("UISectionUserProfileManagement", false);
        var button = profile.user_add_friends_btn.AddComponent<UICustomButton>();
        var res = Engine.Answer<P_UserProfile.ResCallback>(cb => NetInterfaceApi.instance.UserProfile(new P_UserProfile.Req { profile_user_seq = seen }, cb));
        UI_top.instance.user_profile_info = res.profile;
        UI_top.instance.friendReq = res.friendReq;
        UIManager.instance.ActiveUi(UiId.UISectionUserProfileManagement, null, true, false);
        Assert.Equal(nick, profile.user_nick.text);
        Assert.True(button.enabled);

        profile.OnClickAddFriendsBtn();
        Engine.Until(() => !button.enabled);
        Assert.True(Served("FriendRequest"));
    }

    // Club notice rule: OnOKInputField -> Net:ClubNotify shows the memo and marks the notice seen and unfolded in PlayerPrefs.
    [Fact]
    public void ClubNoticeIsPostedAndRememberedAsSeen()
    {
        SignIn("lobby2-notice");
        NewClub("Notice");
        GameInstance.instance.mySocialInfo.my_club.notify_dt = "old notice";
        PlayerPrefs.SetInt("folding", 1);
        PlayerPrefs.SetInt("never", 1);
        var social = new GameObject("Social").AddComponent<UISectionSocialManagement>();
        social.notify_popup = new GameObject("notify_popup");
        social.notify_group = new GameObject("notify_group");
        social.notify_popup_text = new GameObject("notify_popup_text").AddComponent<Text>();
        social.notify_popup_inputField = new GameObject("notify_popup_inputField").AddComponent<InputField>();
        social.notify_text = new GameObject("notify_text").AddComponent<Text>();
        social.notify_anim = new GameObject("notify_anim").AddComponent<RectTransform>().gameObject.AddComponent<Sfx>();
        social.notify_popup_text.text = "practice at 8";
        social.OnOKInputField();
        Engine.Until(() => social.notify_text.text == "practice at 8");
        Assert.Equal("practice at 8", GameInstance.instance.mySocialInfo.my_club.notify_memo);
        Assert.NotEqual("old notice", PlayerPrefs.GetString("notifyDt"));
        Assert.Equal(GameInstance.instance.mySocialInfo.my_club.notify_dt, PlayerPrefs.GetString("notifyDt"));
        Assert.Equal(2, PlayerPrefs.GetInt("folding"));
        Assert.Equal(2, PlayerPrefs.GetInt("never"));
        Assert.False(social.notify_popup.activeSelf);
        UnityEngine.Object.Destroy(social.gameObject);
    }

    // Shop rule: a gold purchase is checked on the client first (no product, unknown product, not enough money), before any request.
    [Fact]
    public void GoldPurchaseShortagesAreCaughtBeforeSending()
    {
        SignIn("lobby2-gold");
        var shop = GameInstance.instance.shopInfo;
        shop.gold_product_list = new List<ProductBase>();
        Assert.Equal(ENET_ERRORCODE.EC_NOT_DATA, Engine.Answer<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
        shop.gold_product_list.Add(new ProductBase { shop_id = "gold_1", currency = "cash", price = 1000000 });
        Assert.Equal(ENET_ERRORCODE.EC_NOT_DATA, Engine.Answer<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_2" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY, Engine.Answer<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
        Assert.False(Served("BuyGoldProd"));
        shop.gold_product_list[0].price = 10;
        Assert.Equal(ENET_ERRORCODE.EC_OK, Engine.Answer<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
    }
}
