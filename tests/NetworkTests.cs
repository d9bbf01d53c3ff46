using System;
using System.Collections.Generic;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using Xunit;

/// <summary>NetInterfaceApi against the game-server stand-in: answers written into GameInstance, and five failed tries.</summary>
public class NetworkTests
{
    static T Send<T>(Action<Action<T>> request) where T : class
    {
        T result = null;
        request(r => result = r);
        Engine.Until(() => result != null);
        return result;
    }

    [Fact]
    public void EachPartOfNetInterfaceApiWritesItsAnswerIntoGameInstance()
    {
        Engine.Frames(1); // NetManager.Update clears a request a test before may have just finished
        Engine.SignIn("net-parts");
        GameInstance game = GameInstance.instance;
        game.myInfo.change_nick = -1; // the first naming is free
        game.curUTC = 0;
        Assert.Equal(ENET_ERRORCODE.EC_OK, Send<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Racket" }, cb)).result);
        Assert.Equal("Racket", game.myInfo.nick);
        Assert.NotEqual(0, game.curUTC);

        game.myInfo.deck_num = 0;
        Send<P_TeamChange.ResCallback>(cb => NetInterfaceApi.instance.TeamChange(new P_TeamChange.Req { deck_num = 1 }, cb));
        Assert.Equal(1, game.myInfo.deck_num);

        game.liveInfo.live_event_list = null;
        Send<P_LiveEventList.ResCallback>(cb => NetInterfaceApi.instance.LiveEventList(new P_LiveEventList.Req(), cb));
        Assert.NotNull(game.liveInfo.live_event_list);

        game.mySocialInfo.club_state = 99;
        Send<P_SocialInfo.ResCallback>(cb => NetInterfaceApi.instance.SocialInfo(new P_SocialInfo.Req(), cb));
        Assert.Equal(0, game.mySocialInfo.club_state);   // no club

        game.curUTC = 0;
        Assert.Equal(ENET_ERRORCODE.EC_OK, Send<P_RankingList.ResCallback>(cb => NetInterfaceApi.instance.RankingList(new P_RankingList.Req(), cb)).result);
        Assert.NotEqual(0, game.curUTC);

        // An answer's reward of a consumable the player has none of yet is added to the player's items.
        game.RewardItem(new List<ItemCategory> { new ItemCategory { ctg = "consumable", parts = "ticket", item_id = "cons_new", reward_qty = 2, result_qty = 2 } });
        Assert.Equal(2, game.myInfo.my_consumables.Find(c => c.consumable_id == "cons_new").qty);
    }

    [Fact]
    public void TheWaitingIndicatorGoesWhenItsLineIsAnsweredWhileTheOtherLineStillWaits()
    {
        Engine.Settle();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");   // a scene of its own: no canvas an earlier test left
        Engine.Frames(1);
        var canvas = new GameObject("MainCanvas") { tag = "MainCanvas" };
        canvas.AddComponent<Canvas>();
        var connect = new GameObject("Network_Connect");
        connect.transform.SetParent(canvas.transform);
        connect.SetActive(false);

        NetUiUtil.ShowWaitingUI(0);
        Assert.True(connect.activeSelf);
        NetUiUtil.ShowWaitingUI(1);
        NetUiUtil.ShowWaitingUI(0, false);
        Assert.False(connect.activeSelf);
        NetUiUtil.ShowWaitingUI(1, false);
        UnityEngine.Object.Destroy(canvas);
    }

    [Fact]
    public void WithTheServerUnreachableFiveFailedTriesEndInReconnectAdd()
    {
        Engine.Boot();
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        NetHelper.SetRemoteAPIServerURL("http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/");
        probe.Stop(); // closed now: nothing answers there

        // KeepAlive is not queued for reconnecting: its callback hears at once that there was no answer.
        Assert.Equal(ENET_ERRORCODE.EC_NOT_CONNECT, Send<P_KeepAlive.ResCallback>(cb => NetInterfaceApi.instance.KeepAlive(new P_KeepAlive.Req(), cb)).result);

        // Any other protocol is queued and the reconnect popup is pushed (its prefab is not here: the Push is what is seen).
        string traces = "";
        Application.LogCallback hook = (msg, trace, type) => { if (type == LogType.Exception) traces += trace; };
        Application.logMessageReceived -= EALogUtil.HandleLog; // ahead of the game's own handler, whose popup throws here
        Application.logMessageReceived += hook;
        Application.logMessageReceived += EALogUtil.HandleLog;
        NetInterfaceApi.instance.RankingList(new P_RankingList.Req(), r => { });
        Engine.Until(() => traces.Contains("ReConnectPopup"));
        Application.logMessageReceived -= hook;
        Assert.Contains("NetManager.ReconnectAdd", traces);

        // The failed popup left the request in flight: a fresh NetManager, as NetInterfaceApi adds it, for the tests that follow.
        UnityEngine.Object.DestroyImmediate(NetManager.instance.gameObject);
        GameUtil.AddChild<NetManager>(NetInterfaceApi.instance.gameObject);
    }
}
