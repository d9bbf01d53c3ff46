/*
 * Tests the PvP match end to end: UNET messages written and read back, the match server seating,
 * readying, judging and scoring two players, their disconnects, and the client's matchmaking
 * screen. ClientConnection keeps every message the server sends to a client as its serialized
 * bytes, and Received reads those bytes back by type, so a test can inspect what each client would
 * get. StartMatchServer tears down any earlier UnetManager and clears the team, change and attack
 * lists held on the singletons before starting a new server on port 7777. Account signs in and
 * returns the user_seq, and Join feeds that seq to OnServerAddPlayer, then waits until the lobby
 * player exists. TwoPlayers signs both accounts in before starting the server and joins A before
 * B.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>PvP: UNET messages, the dedicated match server (UnetManager, ServerGameManager) and client matchmaking.</summary>
public class PvpTests
{
    /// <summary>A client's connection as the server sees it: what is sent to it is kept.</summary>
    class ClientConnection : NetworkConnection
    {
        /// <summary>
        /// Each send in order, as its message type and the bytes its Serialize wrote; the copy is
        /// taken before base.Send, so it is kept whatever base.Send returns.
        /// </summary>
        public readonly List<KeyValuePair<short, byte[]>> sent = new List<KeyValuePair<short, byte[]>>();

        /// <summary>
        /// The message is serialized at send time, so a message object the server changes after
        /// sending does not alter what this connection recorded.
        /// </summary>
        public override bool Send(short msgType, MessageBase msg)
        {
            var writer = new NetworkWriter();
            msg.Serialize(writer);
            sent.Add(new KeyValuePair<short, byte[]>(msgType, writer.ToArray()));
            return base.Send(msgType, msg);
        }

        /// <summary>
        /// Picks the recorded sends of msgType and reads each into a new T, in send order; a type
        /// never sent gives an empty list, which the tests use to check that no message went out.
        /// </summary>
        public List<T> Received<T>(short msgType) where T : MessageBase, new()
        {
            return sent.Where(x => x.Key == msgType).Select(x => new NetworkReader(x.Value).ReadMessage<T>()).ToList();
        }
    }

    /// <summary>
    /// Serializes msg and reads it into a fresh T; comparing the two through JsonUtility checks
    /// that Serialize and Deserialize agree on every field.
    /// </summary>
    static T RoundTrip<T>(T msg) where T : MessageBase, new()
    {
        var writer = new NetworkWriter();
        msg.Serialize(writer);
        return new NetworkReader(writer).ReadMessage<T>();
    }

    /// <summary>
    /// Only the reader is set, because the server handlers these tests call (OnResGameReady,
    /// OnResUserAttack and others) read just the message body.
    /// </summary>
    static NetworkMessage Message(MessageBase msg)
    {
        var writer = new NetworkWriter();
        msg.Serialize(writer);
        return new NetworkMessage { reader = new NetworkReader(writer) };
    }

    /// <summary>A fresh match server, laid out as the start does and started as UnetManager.Awake does with -port.</summary>
    static UnetManager StartMatchServer()
    {
        Engine.Server();
        // Stops the previous test's server and destroys its object at once, not at frame end as
        // Destroy would; the static instance is cleared so the new component becomes the instance.
        if (UnetManager.instance != null)
        {
            UnetManager.instance.StopServer();
            UnityEngine.Object.DestroyImmediate(UnetManager.instance.gameObject);
            UnetManager.instance = null;
        }
        // Teams, changeList and userAtackList live on singletons that outlive a server, so without
        // this a previous match's members and queued entries would carry into this one.
        foreach (Team team in ServerGameManager.instance.team.Values)
            team.CleanUP();
        ServerGameManager.instance.changeList.Clear();
        GameInstance.instance.userAtackList.Clear();

        var go = new GameObject("UnetManager");
        go.AddComponent<PPLobbyHook>();
        var unet = go.AddComponent<UnetManager>();
        unet.lobbyScene = SceneManager.GetSceneAt(0).name;
        unet.lobbyPlayerPrefab = new GameObject("LobbyPlayer").AddComponent<LobbyPlayer>();
        unet.networkPort = 7777;
        // Two players give the two lobby slots that the tests index as lobbySlots[0] and
        // lobbySlots[1].
        unet.maxPlayers = 2;
        unet.maxPlayersPerConnection = 2;
        // Both the UNET server and GLServer must start on 7777; asserting here makes a bind
        // failure stop the test before any join.
        Assert.True(unet.StartServer());
        Assert.True(GLServer.Instance.GLServerStart(7777));
        return unet;
    }

    static long Account(string id)
    {
        Engine.Frames(1); // NetManager lets a SignIn through only after the Update that follows the last one
        Engine.SignIn(id);
        Engine.Frames(1);
        return GameInstance.instance.myInfo.user_seq;
    }

    /// <summary>A client's AddPlayer with its GLPlayerInfo reaching the server; returns the lobby player made for it.</summary>
    static LobbyPlayer Join(ClientConnection conn, long userSeq, string session)
    {
        AddPlayer(conn, userSeq, session);
        LobbyPlayer made = null;
        // The lobby player appears only later, once the server has handled the join, so every
        // LobbyPlayer alive is polled for one whose userseq matches; the assignment inside the
        // lambda keeps the one found.
        Engine.Until(() => (made = UnityEngine.Object.FindObjectsOfType(typeof(LobbyPlayer)).Cast<LobbyPlayer>().FirstOrDefault(x => x.userseq == userSeq)) != null);
        return made;
    }

    static void AddPlayer(ClientConnection conn, long userSeq, string session)
    {
        var writer = new NetworkWriter();
        // The session id sent here is the one a test later finds as the lobby player's
        // glSessionId, or in the RemovePlayerSession log line.
        new GLPlayerInfo { nick = "n" + userSeq, playerSessionId = session, user_seq = userSeq }.Serialize(writer);
        // Stands in for a client's AddPlayer: controller id 0, with the reader holding the
        // GLPlayerInfo as its extra message.
        UnetManager.instance.OnServerAddPlayer(conn, 0, new NetworkReader(writer));
    }

    /// <summary>Two signed-up accounts joined to a fresh match server: A's connection, then B's.</summary>
    static ClientConnection[] TwoPlayers(string prefix)
    {
        // A is signed in and joined first, so A takes slot 0 and team A, and B takes slot 1 and
        // team B.
        long seqA = Account(prefix + "-a"), seqB = Account(prefix + "-b");
        StartMatchServer();
        var conns = new[] { new ClientConnection(), new ClientConnection() };
        Join(conns[0], seqA, prefix + "-sa");
        Join(conns[1], seqB, prefix + "-sb");
        return conns;
    }

    [Fact]
    public void MatchMessagesAreWrittenAndReadBackEqual()
    {
        // Every field is set away from its default, so a field that is skipped or misread shows up
        // as a mismatch.
        var attack = new ReqUserAttack { team = TEAM.B, slot = 1, seq = 7, judge = JUDGEMENT.GREAT, judge_time = JUDGEMENT_TIME.AFTER,
            judge_direction = P_DIRECTION.BACKHAND, uuid = 99, skill_name = "yuna_nb_01_1", isSkillIndex = -1, ball_ratio = 0.75f,
            prev_ball_position = P_POSITION.BACK, attack_pattern = ATTACK_PATTERN.CHANCE_FIRST, prev_attack_pattern = ATTACK_PATTERN.NORMAL };
        var result = new BroadCastGameResult { winTeam = TEAM.A, A_teamScore = 5, B_teamScore = 3, attackInfo = attack,
            attackPlayerInfo = new AttackPlayerInfo { team = TEAM.B, player_slot = 1, character_slot = 2, hp = 40.5f, chancePoint = 100f },
            defencePlayerInfo = new DefencePlayerInfo { team = TEAM.A, hp = 12f, ballspeed = 3.5f }, playerResultInfo = "{\"x\":\"ü\"}" };
        var user = new GameUserResult { teamSide = TEAM.B, playerSlot = 1, addGold = 120, addFan = 4, tier = 2, exp = 300, chainVictory = 3,
            judgementCnt = new JudgementCnt { perfectCnt = 1, greatCnt = 2, goodCnt = 3, badCnt = 4, failCnt = 5, allCnt = 300, setCnt = 7, skillCnt = 8, powerRallyCnt = 9 },
            resultGold = new MonetaryBase { ctg = "gold", amount = 70000, buy_amount = 2300 } };
        // A non-ASCII nick checks the string encoding, and a user_seq of 5000000000, above
        // Int32.MaxValue (2147483647), round-trips only as a 64-bit value.
        var player = new GLPlayerInfo { nick = "닉", playerSessionId = "psess-1", user_seq = 5000000000L };

        Assert.Equal(JsonUtility.ToJson(result), JsonUtility.ToJson(RoundTrip(result)));
        // The negative isSkillIndex is also checked on its own, since -1 must survive inside the
        // nested attackInfo.
        Assert.Equal(-1, RoundTrip(result).attackInfo.isSkillIndex);
        Assert.Equal(JsonUtility.ToJson(user), JsonUtility.ToJson(RoundTrip(user)));
        Assert.Equal(JsonUtility.ToJson(player), JsonUtility.ToJson(RoundTrip(player)));
        var scored = new BroadCastAttack { attackInfo = attack, attackPlayerInfo = result.attackPlayerInfo, defencePlayerInfo = result.defencePlayerInfo };
        Assert.Equal(JsonUtility.ToJson(scored), JsonUtility.ToJson(RoundTrip(scored)));
    }

    [Fact]
    public void AJoiningPlayerIsAcceptedFetchedFromTheApiServerAndSeatedInALobbySlotAndTeam()
    {
        long seqA = Account("pvp-join-a"), seqB = Account("pvp-join-b");
        UnetManager unet = StartMatchServer();
        var connA = new ClientConnection();
        var connB = new ClientConnection();

        LobbyPlayer a = Join(connA, seqA, "psess-a");
        LobbyPlayer b = Join(connB, seqB, "psess-b");

        Assert.Same(a, unet.lobbySlots[0]);
        Assert.Same(b, unet.lobbySlots[1]);
        Assert.Equal(seqA, a.player_info.user_seq);
        Assert.Equal("psess-a", a.glSessionId);
        // The first joiner's LobbyPlayer.teamNo is -1 and the second's is 1, while
        // ServerGameManager still puts A on TEAM.A.
        Assert.Equal(-1, a.teamNo);
        Assert.Equal(1, b.teamNo);
        Assert.Equal(2, unet.numPlayers);
        Assert.Equal(seqA, ServerGameManager.instance.team[TEAM.A].members.Single().playerInfo.user_seq);
        // Three equipped characters come from the account fetched for B, and their racket's hp
        // must match the table's base_hp for that racket id.
        Assert.Equal(3, ServerGameManager.instance.team[TEAM.B].members.Single().playerInfo.equip_characters.Count);
        Racket racket = ServerGameManager.instance.team[TEAM.B].members.Single().playerInfo.equip_characters[0].racket;
        Assert.Equal(DataManager.Instance.GetData<Data_RacketInfo>(racket.racket_id).base_hp, racket.hp);     // the account's racket, with its stats
    }

    [Fact]
    public void APlayerTheApiServerDoesNotKnowGetsNoSlot()
    {
        UnetManager unet = StartMatchServer();
        var conn = new ClientConnection();
        AddPlayer(conn, 987654321L, "psess-x");
        // An unknown user_seq gets a LobbyAddPlayerFailed; the extra frame lets a lobby player
        // removed with Destroy be gone before the checks below.
        Engine.Until(() => conn.Received<UnityEngine.Networking.NetworkSystem.EmptyMessage>(MsgType.LobbyAddPlayerFailed).Count == 1);
        Engine.Frames(1);

        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(LobbyPlayer)).Cast<LobbyPlayer>(), x => x.userseq == 987654321L);
        Assert.All(unet.lobbySlots, Assert.Null);
        Assert.Equal(0, unet.numPlayers);
        Assert.Empty(ServerGameManager.instance.team[TEAM.A].members);
    }

    [Fact]
    public void WhenBothPlayersAreReadyTheirInfoIsBroadcastAndTheStageComesFromTheHighestLevel()
    {
        long seqA = Account("pvp-ready-a"), seqB = Account("pvp-ready-b");
        StartMatchServer();
        var conn = new ClientConnection();
        LobbyPlayer a = Join(conn, seqA, "psess-ra");
        // -1 is a marker: it shows whether a start has since written the stage.
        ServerGameManager.instance.stage = -1;
        a.OnReadyClick();                       // alone in the lobby: no start yet
        Assert.Equal(-1, ServerGameManager.instance.stage);

        LobbyPlayer b = Join(new ClientConnection(), seqB, "psess-rb");
        // B's level 5 is taken as the highest, so the stage is level 5's map_id, which the table
        // gives as 2.
        b.player_info.level = 5;
        a.OnReadyClick();
        b.OnReadyClick();

        Assert.Equal(DataManager.Instance.GetData<Data_Player_LevelInfo>(5).map_id, ServerGameManager.instance.stage);
        Assert.Equal(2, ServerGameManager.instance.stage);
        // Read on A's connection: both players' info arrives in join order, A then B.
        List<JsonPlayerInfoMsg> infos = conn.Received<JsonPlayerInfoMsg>(MyMessageTypes.MSG_BROADCAST_PLAYERINFO);
        Assert.Equal(new[] { seqA, seqB }, infos.Select(x => JsonUtility.FromJson<CommonPlayerInfo>(x.common_player_info).user_seq));
        Assert.All(infos, x => Assert.Equal(2, x.max_player));
    }

    [Fact]
    public void TheServerJudgesAttacksScoresPointsAndEndsTheGameAtFiveWithThePvpResult()
    {
        ClientConnection[] conns = TwoPlayers("pvp-game");
        UnetManager unet = UnetManager.instance;
        foreach (TEAM side in new[] { TEAM.A, TEAM.B })
            unet.OnResGameReady(Message(new ReqGameReady { team = side, slot = 0 }));
        TEAM server = conns[0].Received<BroadCastServeSelect>(MyMessageTypes.MSG_BROADCAST_SERVE_SELECT).Single().attackTeam;
        Assert.Contains(server, new[] { TEAM.A, TEAM.B });
        foreach (TEAM side in new[] { TEAM.A, TEAM.B })
            unet.OnResServeSelectComplete(Message(new ReqServeSelectComplete { team = side, slot = 0 }));
        Assert.Equal(server, conns[0].Received<BroadCastServeStart>(MyMessageTypes.MSG_BROADCAST_SERVE_START).Single().serveTeam);

        TEAM receiver = Team.GetOther(server);
        var console = new StringWriter();
        TextWriter stdout = Console.Out;
        // PvpResult is written to the console, possibly frames later, so stdout is captured until
        // that line appears; finally restores it even when an assert fails.
        Console.SetOut(console);
        try
        {
            unet.OnResUserAttack(Message(new ReqUserAttack { team = server, seq = 0, judge = JUDGEMENT.GOOD, attack_pattern = ATTACK_PATTERN.SERVE }));
            Assert.Single(conns[1].Received<BroadCastAttack>(MyMessageTypes.MSG_BROADCAST_ATTACK));
            // The server's GOOD serve is followed by five receiver FAIL attacks with seq 1 to 5,
            // and each FAIL gives the server one point.
            for (int seq = 1; seq <= 5; seq++)
                unet.OnResUserAttack(Message(new ReqUserAttack { team = receiver, seq = seq, judge = JUDGEMENT.FAIL, prev_attack_pattern = ATTACK_PATTERN.SERVE }));
            Engine.Until(() => console.ToString().Contains("PvpResult -> " + ENET_ERRORCODE.EC_OK));
        }
        finally { Console.SetOut(stdout); }

        List<BroadCastScoreResult> points = conns[1].Received<BroadCastScoreResult>(MyMessageTypes.MSG_BROADCAST_SCORE_RESULT);
        // Points 1 to 4 come as score results; the fifth point ends the game and arrives only in
        // the game result, with a score of 5.
        Assert.Equal(new[] { 1, 2, 3, 4 }, points.Select(x => server == TEAM.A ? x.A_teamScore : x.B_teamScore));
        Assert.All(points, x => Assert.Equal(server, x.winTeam));
        BroadCastGameResult end = conns[1].Received<BroadCastGameResult>(MyMessageTypes.MSG_BROADCAST_GAME_RESULT).Single();
        Assert.Equal(server, end.winTeam);
        Assert.Equal(5, server == TEAM.A ? end.A_teamScore : end.B_teamScore);
        Assert.Equal(GAME_PLAY_STATE.GAME_REUSLT, ServerGameManager.instance.curState);
        ResultInfoJson result = JsonUtility.FromJson<ResultInfoJson>(end.playerResultInfo);
        Assert.Equal(1, result.playerResultList.Single(x => x.teamSide == server).chainVictory);
        GameUserResult loser = result.playerResultList.Single(x => x.teamSide == receiver);
        Assert.Equal(0, loser.chainVictory);
        // failCnt 5 matches the five FAIL attacks sent; the winner's chainVictory is 1 and the
        // loser's is 0.
        Assert.Equal(5, loser.judgementCnt.failCnt);
    }

    [Fact]
    public void EachLeavingPlayerEndsItsSessionAndTheLastOneStopsTheServer()
    {
        ClientConnection[] conns = TwoPlayers("pvp-leave");
        UnetManager unet = UnetManager.instance;
        var log = new List<string>();
        // Log lines are collected so the session calls the server makes can be checked; the
        // handler is removed in finally.
        Application.LogCallback keep = (condition, stack, type) => log.Add(condition);
        Application.logMessageReceived += keep;
        try
        {
            conns[0].Disconnect();
            Assert.Contains(log, x => x.Contains("RemovePlayerSession pvp-leave-sa"));
            Assert.Null(unet.lobbySlots[0]);
            // After one disconnect the slot is freed but the server keeps running; only the last
            // disconnect terminates the game session and stops it.
            Assert.True(NetworkServer.active);

            conns[1].Disconnect();
            Assert.Contains(log, x => x.Contains("RemovePlayerSession pvp-leave-sb"));
            Assert.Contains(log, x => x.Contains("TerminateGameSession"));
            Assert.False(NetworkServer.active);
        }
        finally { Application.logMessageReceived -= keep; }
    }

    [Fact]
    public void APlayerWhoLeftAndJoinsAgainGetsTheFreedSlot()
    {
        ClientConnection[] conns = TwoPlayers("pvp-rejoin");
        long seqB = ((LobbyPlayer)UnetManager.instance.lobbySlots[1]).userseq;
        conns[1].Disconnect();
        Engine.Frames(1);                                               // the left lobby player is destroyed

        // A new connection with the same user_seq and a new session id takes back slot 1, so
        // teamNo and the player count match the first join.
        LobbyPlayer back = Join(new ClientConnection(), seqB, "pvp-rejoin-sb2");

        Assert.Same(back, UnetManager.instance.lobbySlots[1]);
        Assert.Equal(1, back.teamNo);
        Assert.Equal(2, UnetManager.instance.numPlayers);
    }

    [Fact]
    public void MatchButtonStartsMatchmakingAndCancelStopsIt()
    {
        Account("pvp-match");
        var lobby = new GameObject("UILobby").AddComponent<UILobby>();
        lobby.highlight = new[] { new GameObject("highlight") };
        var mode = new GameObject("GameMode_Main").AddComponent<GameMode_Main>();
        mode.matchingUI = new GameObject("matchingUI");
        mode.matchingUI.SetActive(false);
        mode._matchTime = new GameObject("matchTime").AddComponent<Text>();
        try
        {
            mode.OnClickMatch();
            Assert.Equal(GAME_TYPE.PVP, GameManager.instance.gameType);
            Assert.True(GLClient.instance.isMatching);
            Assert.True(mode.matchingUI.activeSelf);
            // While matching, the lobby highlight is hidden; cancelling shows it again.
            Assert.False(lobby.highlight[0].activeSelf);
            mode.Update();
            // Fewer than ten seconds have passed, so the elapsed time reads 00:0 followed by a
            // single digit.
            Assert.StartsWith("경과시간 00:0", mode._matchTime.text);

            mode.CancelMatchBtn();
            Assert.False(GLClient.instance.isMatching);
            Assert.True(lobby.highlight[0].activeSelf);
            mode.Update();
            // The matching UI is hidden on the Update after the cancel, not by CancelMatchBtn
            // itself.
            Assert.False(mode.matchingUI.activeSelf);
        }
        finally
        {
            // The objects are destroyed in finally, so no later test finds a leftover UILobby or
            // GameMode_Main.
            UnityEngine.Object.DestroyImmediate(mode.gameObject);
            UnityEngine.Object.DestroyImmediate(lobby.gameObject);
        }
    }

    [Fact]
    public void WhenBothClientsHaveThePlayerInfoTheMatchIsRegisteredAndTheSceneChanges()
    {
        ClientConnection[] conns = TwoPlayers("pvp-start");
        // Reset to 0 so the wait at the end can tell when StartPvp's answer has set it.
        ServerGameManager.instance.pvp_seq = 0;
        UnetManager.instance.OnResSetPlayerInfoSuccess(Message(new UnityEngine.Networking.NetworkSystem.EmptyMessage()));
        // A single success changes no scene; only the second one, with both clients ready,
        // broadcasts the change to each connection exactly once.
        Assert.DoesNotContain(conns[0].sent, x => x.Key == MyMessageTypes.MSG_BROADCAST_CHANGE_SCENE);

        UnetManager.instance.OnResSetPlayerInfoSuccess(Message(new UnityEngine.Networking.NetworkSystem.EmptyMessage()));
        Assert.All(conns, c => Assert.Single(c.sent, x => x.Key == MyMessageTypes.MSG_BROADCAST_CHANGE_SCENE));
        Engine.Until(() => ServerGameManager.instance.pvp_seq != 0);   // StartPvp's answer, sent back with the result
    }
}
