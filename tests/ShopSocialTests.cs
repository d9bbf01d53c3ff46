using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lobby jobs B11-B20: shop (with the IAP cash path), missions, live events, league, season, friends, clubs, profiles.</summary>
public class ShopSocialTests
{
    /// <summary>The protocols the game-server stand-in answered (it logs "[GameServer] X -> result").</summary>
    static readonly List<string> served = new List<string>();

    sealed class ServerLog : TextWriter
    {
        readonly TextWriter inner;
        public ServerLog(TextWriter inner) { this.inner = inner; }
        public override Encoding Encoding => inner.Encoding;
        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("[GameServer] "))
                lock (served) served.Add(value.Substring(13));
            inner.WriteLine(value);
        }
    }

    static ShopSocialTests() { Console.SetOut(new ServerLog(Console.Out)); }

    public ShopSocialTests()
    {
        lock (served) served.Clear();
        // NetManager frees a protocol name a frame after its answer; a test that ended on a call lets it go here.
        Engine.Frames(1);
    }

    static bool Served(string protocol)
    {
        lock (served) return served.Exists(x => x.StartsWith(protocol + " -> "));
    }

    /// <summary>Sends through a NetInterfaceApi-style call and runs frames until its callback.</summary>
    static T Call<T>(Action<Action<T>> send) where T : class
    {
        T got = null;
        send(r => got = r);
        Engine.Until(() => got != null);
        return got;
    }

    // B11: the shop's OnEnableUI -> ReceiveShopAllList -> Net:ShopAllList fills GameInstance.shopInfo.
    [Fact]
    public void B11_ShopAllListFillsTheShop()
    {
        Engine.SignIn("lobby2-shop");
        var res = Call<P_ShopAllList.ResCallback>(cb => NetInterfaceApi.instance.ShopAllList(new P_ShopAllList.Req(), cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.NotNull(GameInstance.instance.shopInfo.limited_product);
        Assert.NotEmpty(GameInstance.instance.shopInfo.today_product_list);
    }

    // B11 cash: OnClickCashListEntry -> IAPManager.IAPReady -> Net:IapReady -> store. Nothing is sold (billing unpaid), so no IapDone.
    [Fact]
    public void B11_CashPackAsksTheServerThenTheStoreWhichDoesNotSell()
    {
        Engine.SignIn("lobby2-cash");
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

    // B12: OnClickPtReward -> Net:MissionDailyPTReward writes the completed reward slots into myInfo.
    [Fact]
    public void B12_DailyPointRewardIsRecorded()
    {
        Engine.SignIn("lobby2-mission");
        GameInstance.instance.myInfo.my_daily_mission_complete_rewards = null;
        var res = Call<P_MissionDailyPTReward.ResCallback>(cb => NetInterfaceApi.instance.MissionDailyPTReward(new P_MissionDailyPTReward.Req { complete_slot_id = "daily_pt_1" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.NotNull(GameInstance.instance.myInfo.my_daily_mission_complete_rewards);
    }

    // B13: OnLiveToInGame (free ticket) -> Net:LiveEventEnter keeps the live token, then GoLiveEvent.
    [Fact]
    public void B13_LiveEventEntryKeepsTheLiveToken()
    {
        Engine.SignIn("lobby2-live");
        NetManager.instance.live_token = string.Empty;
        var res = Call<P_LiveEventEnter.ResCallback>(cb => NetInterfaceApi.instance.LiveEventEnter(new P_LiveEventEnter.Req { live_id = "live_event_02" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.False(string.IsNullOrEmpty(NetManager.instance.live_token));
    }

    // Live-event rule: OnLiveToInGame enters free while free tickets remain; without them it goes to the cash check, which stops short of cash.
    [Fact]
    public void LiveEntryIsFreeWhileTicketsRemainThenNeedsCash()
    {
        Engine.SignIn("lobby2-liverule");
        var live = new GameObject("Live").AddComponent<UISectionLiveManagement>();
        var element = new GameObject("LiveElement").AddComponent<UILiveElement>();
        element._LiveInfo = DataManager.Instance.GetData<Data_LiveEventInfo>("live_event_02");
        var ev = new LiveEvent { live_id = "live_event_02", max_free_ticket_count = 3, cur_free_success_count = 3, max_cash_ticket_count = 3 };
        Set(live, "_curLiveElement", element);
        Set(live, "_curLiveEvent", ev);
        Set(live, "cash_price", 1000000);
        Assert.Throws<ArgumentException>(() => live.OnLiveToInGame()); // the popup prefab does not exist headless
        var queued = (List<PopupData>)typeof(PopupManager).GetField("_dialogQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PopupManager.Instance);
        Assert.IsType<Popup.ShortageMonetary>(queued[queued.Count - 1]);
        queued.RemoveAt(queued.Count - 1);
        Engine.Frames(3);
        Assert.False(Served("LiveEventEnter"));
        ev.cur_free_success_count = 2;
        live.OnLiveToInGame();
        Engine.Until(() => Served("LiveEventEnter"));
        UnityEngine.Object.Destroy(live.gameObject);
        UnityEngine.Object.Destroy(element.gameObject);
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    // B14: StartMatching -> MatchingProcess -> Net:StartLeague; the answer is kept for the reveal 4 s later.
    [Fact]
    public void B14_MatchingAsksForALeagueOpponent()
    {
        Engine.SignIn("lobby2-league");
        NetManager.instance.league_token = "none";
        var matching = new GameObject("SMatching").AddComponent<UISectionSMatchingManagement>();
        matching.MatchingProcess(enemy => { });
        Engine.Until(() => NetManager.instance.league_token != "none");
        Assert.True(Served("StartLeague"));
        UnityEngine.Object.Destroy(matching.gameObject);
    }

    // B15: the season screen's OnInit -> Net:RankingList; my row in league_ranking sets myInfo.league_rank.
    [Fact]
    public void B15_RankingListIsRead()
    {
        Engine.SignIn("lobby2-rank");
        var res = Call<P_RankingList.ResCallback>(cb => NetInterfaceApi.instance.RankingList(new P_RankingList.Req(), cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.NotNull(res.league_ranking);
    }

    // B16: UISeasonStart.OnEnable -> Net:SeasonNoticeComplete("start") -> PlayerPrefs "season_start" = "finish".
    [Fact]
    public void B16_SeasonStartNoticeIsConfirmed()
    {
        Engine.SignIn("lobby2-season");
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

    // B17: OnClickFriendsListEntry accept -> Net:FriendAccept moves the request into my friends.
    [Fact]
    public void B17_AcceptingAFriendRequestMakesAFriend()
    {
        Engine.SignIn("lobby2-friend");
        var social = GameInstance.instance.mySocialInfo;
        social.my_friends.Clear();
        social.res_friends.Clear();
        social.res_friends.Add(new FriendInfo { user_seq = 0 });
        var res = Call<P_FriendAccept.ResCallback>(cb => NetInterfaceApi.instance.FriendAccept(new P_FriendAccept.Req { target_user_seq = 0 }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.Single(social.my_friends);
        Assert.Empty(social.res_friends);
    }

    // B18: OnClickClubCreateBtn -> Net:CreateClub makes me a member (club_state 2) of the new club.
    [Fact]
    public void B18_CreatingAClubJoinsIt()
    {
        Engine.SignIn("lobby2-club");
        GameInstance.instance.mySocialInfo.club_state = 0;
        var req = new P_CreateClub.Req { club_nick = "Lobby2", join_type = "free", club_icon_id = "club_icon_01", club_memo = "hi" };
        var res = Call<P_CreateClub.ResCallback>(cb => NetInterfaceApi.instance.CreateClub(req, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.Equal(2, GameInstance.instance.mySocialInfo.club_state);
        Assert.Same(res.new_club, GameInstance.instance.mySocialInfo.my_club);
    }

    // B19: UISectionClubProfileManagement.OnEnableUI -> Net:ClubProfile hands back the club and its members.
    [Fact]
    public void B19_ClubProfileIsFetched()
    {
        Engine.SignIn("lobby2-clubprofile");
        var res = Call<P_ClubProfile.ResCallback>(cb => NetInterfaceApi.instance.ClubProfile(new P_ClubProfile.Req { club_tag = "#C1" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.True(Served("ClubProfile"));
        Assert.NotNull(res.profile_club);
    }

    // B20: Net:UserProfile (what a profile tap sends), then the profile's OnClickAddFriendsBtn -> Net:FriendRequest greys the button.
    [Fact]
    public void B20_UserProfileThenFriendRequest()
    {
        Engine.SignIn("lobby2-profile");
        var res = Call<P_UserProfile.ResCallback>(cb => NetInterfaceApi.instance.UserProfile(new P_UserProfile.Req { profile_user_seq = 1 }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        var profile = new GameObject("UserProfile").AddComponent<UISectionUserProfileManagement>();
        typeof(UISectionUserProfileManagement).GetField("user_profile_info", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(profile, res.profile);
        profile.user_add_friends_btn = new GameObject("user_add_friends_btn");
        var button = profile.user_add_friends_btn.AddComponent<UICustomButton>();
        profile.OnClickAddFriendsBtn();
        Engine.Until(() => !button.enabled);
        Assert.True(Served("FriendRequest"));
        UnityEngine.Object.Destroy(profile.gameObject);
    }

    // Club notice rule: OnOKInputField -> Net:ClubNotify shows the memo and marks the notice seen and unfolded in PlayerPrefs.
    [Fact]
    public void ClubNoticeIsPostedAndRememberedAsSeen()
    {
        Engine.SignIn("lobby2-notice");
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
        Engine.SignIn("lobby2-gold");
        var shop = GameInstance.instance.shopInfo;
        shop.gold_product_list = new List<ProductBase>();
        Assert.Equal(ENET_ERRORCODE.EC_NOT_DATA, Call<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
        shop.gold_product_list.Add(new ProductBase { shop_id = "gold_1", currency = "cash", price = 1000000 });
        Assert.Equal(ENET_ERRORCODE.EC_NOT_DATA, Call<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_2" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY, Call<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
        Assert.False(Served("BuyGoldProd"));
        shop.gold_product_list[0].price = 10;
        Assert.Equal(ENET_ERRORCODE.EC_OK, Call<P_BuyGoldProd.ResCallback>(cb => NetInterfaceApi.instance.BuyGoldProd(new P_BuyGoldProd.Req { shop_id = "gold_1" }, cb)).result);
    }
}
