/*
 * A Unity lobby manager that runs both as a GameLift-backed dedicated server and as a game client
 * for a two-team match. On the server, Awake starts networking when launched with "-port".
 * OnServerAddPlayer checks each player's GameLift session, loads their data over HTTP and fills a
 * lobby slot. Custom message handlers then move the match through serve select, serve start,
 * attack, score and result, using state held in ServerGameManager.instance. On the client,
 * OnClientConnect sends the local player's session info with AddPlayer, and each broadcast handler
 * passes its message to GameManager.instance. Handlers are registered in OnStartServer and
 * OnStartClient, so those must run before any custom message arrives.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Types;
using System.Collections;
using UnityEngine.SceneManagement;
using Network;
using System;
using System.Collections.Generic;
using Network.Protocols;
using Network.Packet;
using Aws.GameLift;
using Aws.GameLift.Server.Model;
using Aws.GameLift.Server;

public class UnetManager : NetworkLobbyManager {
    /// <summary>
    /// Singleton set by the first Awake and kept across scene loads; server and client code both
    /// reach shared state through it.
    /// </summary>
    public static UnetManager instance;
    
    [HideInInspector]
    public int playerNumber;

    //Match
    [HideInInspector]
    public bool isMatchMaking = false;
    protected bool disconnectServer = false;
    protected ulong currentMatchID;
    protected bool isHost = false;
    /// <summary>
    /// Taken from a component on the same object in Awake; if absent,
    /// OnLobbyServerSceneLoadedForPlayer skips the hook.
    /// </summary>
    protected LobbyHook lobbyHooks;

    /// <summary>
    /// Next slot index handed out by OnServerAddPlayer, counting up from 0 for each accepted add
    /// request. Once it reaches lobbySlots.Length, the method scans for the first null slot
    /// instead. With 2 slots, the first request gets 0, the second gets 1, and the third scans.
    /// </summary>
    private byte lobbyslotcheck;
    /// <summary>
    /// Map id chosen in OnLobbyServerPlayersReady and later passed to each lobby player's
    /// CallRpcGameStart.
    /// </summary>
    private int stage;
    /// <summary>
    /// Client-side count of player-info broadcasts that matched a lobby slot; reset in
    /// OnStartClient.
    /// </summary>
    private int receivePlayerInfo;
    /// <summary>
    /// Server-side count of MSG_ALLPLAYERINFO_RECIEVE messages received from clients.
    /// </summary>
    private int receiveServercomplete;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            lobbyHooks = GetComponent<LobbyHook>();
            // Keeps the manager alive through the lobby-to-stage scene change so connections and
            // counters survive it.
            DontDestroyOnLoad(this.gameObject);

            //서버전용
            string[] args = System.Environment.GetCommandLineArgs();
            int port = 7777;
            // args[0] is the executable path, so the scan runs only when at least one real
            // argument follows it.
            if (args != null && 1 < args.Length)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // The value after "-port" switches this process into server mode: plain
                    // transport instead of WebSockets, two players, and up to two per connection.
                    if (args[i] == "-port")
                    {
                        port = int.Parse(args[i + 1]);
                        instance.networkPort = port;
                        instance.useWebSockets = false;
                        instance.maxPlayers = 2;
                        instance.maxPlayersPerConnection = 2;
                        // StartServer triggers OnStartServer, which registers the custom server
                        // handlers before GameLift is told the process is ready.
                        instance.StartServer();

                        bool success = GLServer.Instance.GLServerStart(port);
                        // If GameLift setup fails, the process reports its end to GameLift and
                        // quits instead of serving without a session.
                        if (!success)
                        {
                            GameLiftServerAPI.ProcessEnding();
                            Application.Quit();
                        }
                        // Only the first "-port" argument is used.
                        break;
                    }
                }
            }
        }
        else
        {
            // A second manager, for example from reloading a scene that contains one, removes
            // itself so only the singleton remains.
            DestroyObject(this.gameObject);
        }
    }

    void Start () {
		
	}
	
	void Update () {
		
	}

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        Debug.Log("Client Disconnected");
    }

    public override void OnLobbyClientSceneChanged(NetworkConnection conn)
    {
        base.OnLobbyClientSceneChanged(conn);
        if (SceneManager.GetSceneAt(0).name == lobbyScene)
        {
        }
    }

    public void AddLocalPlayer()
    {
        // Uses the base lobby manager's add-player path for the local client.
        TryToAddPlayer();
    }
    
    public void RemovePlayer(LobbyPlayer pPlayer)
    {
        pPlayer.RemovePlayer();
    }

    public void OnPlayersNumberModified(int count)
    {
        // count is a delta, so callers pass a negative value to decrement; 1 plus -1 gives 0.
        playerNumber += count;
        Debug.Log("OnPlayersNumberModified : " + playerNumber);
    }

    public void DisconnectClient()
    {
        // Each step clears client state in order: disconnect, shut down, then null the reference
        // so later null checks such as in ReqPingCheck skip sending.
        isNetworkActive = false;
        if (client != null)
        {
            client.Disconnect();
            client.Shutdown();
            client = null;
        }
        // Also removes every object spawned on this client.
        ClientScene.DestroyAllClientObjects();
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
        // Registration follows the base call so the custom handlers are added once the server is
        // up.
        SetupRegisterHandlerServer();
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        // For any scene other than the lobby, each occupied slot's lobby player is swapped for a
        // newly created game player. OnLobbyServerSceneChanged still runs for every scene, the
        // lobby included.
        if (sceneName != lobbyScene)
        {
            for (int i = 0; i < lobbySlots.Length; ++i)
            {
                if (lobbySlots[i] == null)
                    continue;

                // The lobby player's controller id is reused so the game player binds to the same
                // controller on that connection.
                short controllerId = (lobbySlots[i] as LobbyPlayer).playerControllerId;
                GameObject gamePlayer = OnLobbyServerCreateGamePlayer((lobbySlots[i] as LobbyPlayer).connectionToClient, controllerId);
                // Lobby state is copied onto the game player before the swap, while the lobby
                // object is still the connection's player.
                OnLobbyServerSceneLoadedForPlayer(lobbySlots[i].gameObject, gamePlayer);

                // replace lobby player with game player
                NetworkServer.ReplacePlayerForConnection((lobbySlots[i] as LobbyPlayer).connectionToClient, gamePlayer, controllerId);
            }
        }
        OnLobbyServerSceneChanged(sceneName);
    }

    public override void OnServerConnect(NetworkConnection conn)
    {
        base.OnServerConnect(conn);
    }

    //Server인 경우만 이벤트 호출
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        base.OnServerAddPlayer(conn, playerControllerId);
    }

    /// <summary>
    /// Handles an add request whose extra data carries the GLPlayerInfo written in OnClientConnect.
    /// It runs these steps in order: lobby-scene check, per-connection limit, slot pick, GameLift
    /// session check, HTTP player lookup, then network registration inside the HTTP callback.
    /// </summary>
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
    {
        var conn_var = conn;
        var playerControllerId_var = playerControllerId;

        // GetSceneAt(0) is the first loaded scene. Requests arriving outside the lobby are dropped
        // without a failure reply.
        string loadedSceneName = SceneManager.GetSceneAt(0).name;
        if (loadedSceneName != lobbyScene)
        {
            return;
        }

        // Only valid controllers count toward the per-connection limit.
        int controlConnCount = 0;
        for (int i = 0; i < conn_var.playerControllers.Count; i++)
        {
            if (conn_var.playerControllers[i].IsValid)
            {
                controlConnCount++;
            }
        }
        // With maxPlayersPerConnection set to 2 in Awake, a third controller on one connection is
        // refused.
        if (controlConnCount >= maxPlayersPerConnection)
        {
            if (LogFilter.logWarn)
                Debug.LogWarning("Server could not add player: too many players from this connection");

            EmptyMessage emptyMsg = new EmptyMessage();
            conn_var.Send(MsgType.LobbyAddPlayerFailed, emptyMsg);
            return;
        }

        // 255 marks "no slot found", since the slot index is a byte.
        byte slot = 255;

        //여러명인 경우 처리 못함
        //Find out the slot number of the new player
        slot = instance.lobbyslotcheck;
        // The counter advances only while it points inside lobbySlots; beyond that the fallback
        // scan below is used.
        if (slot < lobbySlots.Length)
        {
            instance.lobbyslotcheck++;
        }
        else
        {
            slot = 255;
            for (int i = 0; i < lobbySlots.Length; i++)
            {
                if (lobbySlots[i] == null)
                {
                    slot = (byte)i;
                    break;
                }
            }
        }

        // Reached only when every slot is taken.
        if (slot == 255)
        {
            if (LogFilter.logWarn)
                Debug.LogWarning("Server could not find empty slot - the connection limit has been reached");

            EmptyMessage emptyMsg = new EmptyMessage();
            conn_var.Send(MsgType.LobbyAddPlayerFailed, emptyMsg);
            return;
        }

        GLPlayerInfo GLInfo = new GLPlayerInfo();
        // Reads the nick, session id and user_seq the client attached to AddPlayer.
        GLInfo.Deserialize(extraMessageReader);

        // GameLift must accept the player session id; otherwise the connection is dropped
        // outright.
        bool success = GLServer.Instance.AcceptPlayerSession(GLInfo.playerSessionId);
        if (success)
        {
            //여기부터 넷웤 도달하기 전에 Client에 Slot을 부여
            //클라이언트에서 부여한 팀, 슬롯을 다시 이벤트로 불러줄 수 있다.
            var GLInfo_var = GLInfo;

            // The lobby object is created before the HTTP request so the callback can fill it in.
            // It stays unregistered with the network until the request succeeds.
            var newLobbyGameObject = Instantiate(lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
            var newLobbyPlayer = newLobbyGameObject.GetComponent<LobbyPlayer>();

            //DataBase Task
            P_PlayInfo.Req req = new P_PlayInfo.Req();
            req.user_seq = GLInfo_var.user_seq;
            // The callback runs asynchronously, after the HTTP reply. The slot value captured here
            // was reserved before the request started.
            Singleton<HTTP_InGame>.instance.serverPlayInfo(req, (pProgress, pRes) =>
            {
                newLobbyPlayer.slot = slot;
                newLobbyPlayer.glSessionId = GLInfo_var.playerSessionId;
                // Team comes from the player count at callback time: numPlayers 0 gives 1, which
                // is odd, so -1; numPlayers 1 gives 2, which is even, so 1.
                newLobbyPlayer.NetworkteamNo = ((instance.numPlayers + 1) % 2) == 0 ? 1 : -1;
                newLobbyPlayer.Networkuserseq = GLInfo_var.user_seq;

                if (pRes.result == P_PlayInfo.Result.Success)
                {
                    newLobbyPlayer.player_info = pRes.player_info;
                    // The slot is filled only when the database lookup succeeds.
                    instance.lobbySlots[slot] = newLobbyPlayer;

                    // Registering the object for the connection makes it that connection's lobby
                    // player.
                    NetworkServer.AddPlayerForConnection(conn_var, newLobbyGameObject, playerControllerId_var);

                    (instance.lobbySlots[slot] as LobbyPlayer).glSessionId = GLInfo_var.playerSessionId;

                    // A separate ServerPlayer with the same player_info is added to the game-logic
                    // team, keyed by teamNo cast to TEAM.
                    ServerPlayer serverPlayer = new ServerPlayer();
                    serverPlayer.playerInfo = pRes.player_info;

                    //타입이 양쪽다 int니깐 걍 캐스팅
                    ServerGameManager.instance.team[(TEAM)newLobbyPlayer.teamNo].AddPlayer(serverPlayer);
                }
                else
                {
                    // On failure, the unregistered object is destroyed and the client is told that
                    // adding failed.
                    Destroy(newLobbyGameObject);
                    conn_var.Send(MsgType.LobbyAddPlayerFailed, new EmptyMessage());
                }
            });
        }
        else
        {
            //강력한 접근 거부
            conn_var.Disconnect();
            // A session GameLift rejects ends the connection instead of sending a failure message.
            return;
        }
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        string sessionId = null;
        // Finds the GameLift session id of the lobby player whose connection id matches the
        // disconnecting one.
        for (int i = 0; i < lobbySlots.Length; ++i)
        {
            if (lobbySlots[i] == null)
                continue;

            if ((lobbySlots[i] as LobbyPlayer).connectionToClient.connectionId == conn.connectionId)
            {
                sessionId = (lobbySlots[i] as LobbyPlayer).glSessionId; 
                break;
            }
        }

        // sessionId stays null when the connection never got a slot, for example after a refused
        // add, so GameLift is not called.
        if (sessionId != null)
        {
           var outcome = GameLiftServerAPI.RemovePlayerSession(sessionId);
            if (outcome.Success)
            {
                Debug.Log("RemovePlayer : " + sessionId);
            }
        }

        base.OnServerDisconnect(conn);
        
        // When the last player leaves, the server stops, which runs OnStopServer.
        if (instance.numPlayers < 1)
        {
            instance.StopServer();
        }
    }

    public override void OnStopServer()
    {
        base.OnStopServer();

        // Stopping the server ends the GameLift game session; ProcessEnding is called only if that
        // termination succeeds.
        var outcome = GameLiftServerAPI.TerminateGameSession();

        if (outcome.Success)
        {
            GameLiftServerAPI.ProcessEnding();
        }
    }

    public override GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId)
    {
        // Every player gets the same prefab at the origin; the connection and controller id are
        // not used.
        return GameObject.Instantiate(gamePlayerPrefab, Vector3.zero, Quaternion.identity);
    }

    //This hook allows you to apply state data from the lobby-player to the game-player 
    public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
    {
        //This hook allows you to apply state data from the lobby-player to the game-player 
        if (lobbyHooks)
        {
            lobbyHooks.OnLobbyServerSceneLoadedForPlayer(this, lobbyPlayer, gamePlayer);
        }
        // OnServerSceneChanged here does not read this return value.
        return true;
    }

    //LobbyScene에서 마지막 ready를 서버쪽에서 확인 줄때..
    public override void OnLobbyServerPlayersReady()
    {
        //timer 종료 또는 게임 로비 꽉찬것을 확인해서 맵번호에 따라 적절한 StageScene을 보낸다.
        if ((instance.numPlayers == instance.maxPlayers))
        {
            // Runs only when the lobby is full. maxLevel starts at 0 and ends as the highest level
            // among occupied slots.
            int maxLevel = 0;
            for (int i = 0; i < instance.lobbySlots.Length; i++)
            {
                if (instance.lobbySlots[i] != null)
                {
                    if ((instance.lobbySlots[i] as LobbyPlayer).player_info.level > maxLevel)
                        maxLevel = (instance.lobbySlots[i] as LobbyPlayer).player_info.level;

                    JsonPlayerInfoMsg pJsonPlayerInfo = new JsonPlayerInfoMsg();
                    pJsonPlayerInfo.common_player_info = JsonUtility.ToJson((instance.lobbySlots[i] as LobbyPlayer).player_info);
                    pJsonPlayerInfo.max_player = instance.maxPlayers;
                    // One broadcast goes out per occupied slot, each sent to all clients.
                    // max_player tells clients how many to expect before replying with
                    // MSG_ALLPLAYERINFO_RECIEVE.
                    NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_PLAYERINFO, pJsonPlayerInfo);
                }
            }

            // The stage comes from the level data of the highest-level player: with levels 3 and
            // 7, level 7's map_id is used.
            Data_Player_LevelInfo playerLevelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(maxLevel);
            stage = playerLevelInfo.map_id;

            // Copied to ServerGameManager so OnResSetPlayerInfoSuccess can put it into the PvP
            // start request.
            ServerGameManager.instance.stage = stage;
        }
    }

    public void OnChangeMatchAttributes(bool success, string extendedInfo)
    {
        if (success)
        {
            Debug.Log("We are done");
        }        
    }

    public IEnumerator CheckServerCoroutine()
    {
        // Counts down 20 seconds and then stops the server.
        float remainingTime = 20f;
        int floorTime = Mathf.FloorToInt(remainingTime);
        while (remainingTime > 0)
        {
            yield return null;
            remainingTime -= Time.deltaTime;

            int newFloorTime = Mathf.FloorToInt(remainingTime);
            // floorTime is never updated, so after the first whole second has passed, every frame
            // with a connected player resets the timer to 20.
            if (newFloorTime != floorTime)
            {
                if (instance.numPlayers > 0)
                {
                    remainingTime = 20f;
                }
            }
        }
        instance.StopServer();
    }
    
    /// <summary>
    /// 게임 시작 Countdown
    /// </summary>
    /// <returns></returns>
    public IEnumerator ServerCountdownCoroutine()
    {
        // Clients respond in OnResBroadChangeScene by calling GameManager.GoPVP.
        NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_CHANGE_SCENE, new EmptyMessage());
        yield return null;
    }

    public override void OnClientError(NetworkConnection conn, int errorCode)
    {
        base.OnClientError(conn, errorCode);
    }

    public override void OnStartClient(NetworkClient lobbyClient)
    {
        base.OnStartClient(lobbyClient);
        // Handlers go on the newly created client, and the info counter restarts for each new
        // client.
        SetupRegisterHandlerClient();
        receivePlayerInfo = 0;
    }

    //client && NetworkServer 에서 둘다 호출 됨
    public override void OnClientConnect(NetworkConnection conn)
    {
        // Does the lobby connect steps without the base OnClientConnect, so the player can be
        // added with GLPlayerInfo attached for the server's session check.
        OnLobbyClientConnect(conn);
        OnLobbyClientEnter();

        foreach (var player in lobbySlots)
        {
            if (player == null)
                continue;

            // Clears the ready flag on every lobby slot this client knows about as it enters the
            // lobby.
            player.readyToBegin = false;
            player.OnClientEnterLobby();
        }

        if (!clientLoadedScene)
        {
            // Ready/AddPlayer is usually triggered by a scene load completing. if no scene was loaded, then Ready/AddPlayer it here instead.
            ClientScene.Ready(conn);
            if (autoCreatePlayer)
            {
                GLPlayerInfo playerInfo = new GLPlayerInfo();
                playerInfo.nick = GameInstance.instance.myInfo.nick;
                playerInfo.playerSessionId = GLClient.instance.playersessionid;
                playerInfo.user_seq = GameInstance.instance.myInfo.user_seq;
                // Controller id 0 is used for the single local player; the server reads this
                // GLPlayerInfo in OnServerAddPlayer.
                ClientScene.AddPlayer(conn, 0, playerInfo);
            }
        }
    }

    public override void OnClientNotReady(NetworkConnection conn)
    {
        base.OnClientNotReady(conn);
    }
       
    public void MyLobbyPlayerReady()
    {
        // Marks ready each local lobby player that is not ready yet, through its own OnReadyClick.
        for (int i = 0; i < lobbySlots.Length; ++i)
        {
            if (lobbySlots[i] != null && lobbySlots[i].isLocalPlayer && lobbySlots[i].readyToBegin == false)
            {
                (lobbySlots[i] as LobbyPlayer).OnReadyClick();
            }
        }
    }
    
    private void SetupRegisterHandlerServer()
    {
        // Message ids here must match the ids clients send from the Req* methods below.
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_ALLPLAYERINFO_RECIEVE, OnResSetPlayerInfoSuccess);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_GAME_READY, OnResGameReady);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_SERVESELECT_COMPLETE, OnResServeSelectComplete);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_USER_ATTACK, OnResUserAttack);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_CHANGE_CHARACTER, OnResChangeCharacter);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_CHANGE_CHARACTER_CANCEL, OnResChangeCharacterCancel);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_REQ_SCORE_RESULT_COMPLETE, OnResScoreResultComplete);
        NetworkServer.RegisterHandler(MyMessageTypes.MSG_PING_CHECK, OnResPingCheck);
    }

    /// <summary>
    /// Left empty; the ping message only needs to arrive.
    /// </summary>
    public void OnResPingCheck(NetworkMessage pNetMsg)
    {
    }

    /// <summary>
    /// Each client sends one MSG_ALLPLAYERINFO_RECIEVE once it has every player's info. With
    /// maxPlayers 2, the second message starts the game.
    /// </summary>
    public void OnResSetPlayerInfoSuccess(NetworkMessage pNetMsg)
    {
        receiveServercomplete++;
        if (receiveServercomplete >= instance.maxPlayers)
        {
            //여기에서 stage 결정이됨.

            for (int i = 0; i < instance.lobbySlots.Length; i++)
            {
                if (instance.lobbySlots[i] != null)
                {
                    (instance.lobbySlots[i] as LobbyPlayer).CallRpcGameStart(stage);
                }
            }
            
            //초기화..
            GameInstance.instance.userAtackList.Clear();

            // The PvP start request records the stage and each team's user_seq values.
            P_StartPvp.Req req = new P_StartPvp.Req();
            req.game_mode = "single";
            req.stage = ServerGameManager.instance.stage;
            // Joins user_seq values with ':' and no leading separator: members 12 and 34 give
            // "12:34". An empty team leaves the field at its initial value.
            for (int i = 0; i < ServerGameManager.instance.team[TEAM.A].members.Count; i++)
            {
                if (i != 0)
                    req.team_A_seq += ":";

                req.team_A_seq += ServerGameManager.instance.team[TEAM.A].members[i].playerInfo.user_seq.ToString();
            }
            for (int i = 0; i < ServerGameManager.instance.team[TEAM.B].members.Count; i++)
            {
                if (i != 0)
                    req.team_B_seq += ":";

                req.team_B_seq += ServerGameManager.instance.team[TEAM.B].members[i].playerInfo.user_seq.ToString();
            }

            // Only pvp_seq is stored from the reply, and the scene-change coroutine starts without
            // waiting for it.
            Singleton<HTTP_InGame>.instance.serverStartPvp(req, (pProgress, pRes) =>
            {
                if(pRes.result == P_StartPvp.Result.Success)
                {
                    ServerGameManager.instance.pvp_seq = pRes.pvp_seq;
                    Debug.Log("P_StartPvp.Request Success");
                }
            });

            StartCoroutine(ServerCountdownCoroutine());
        }
    }

    /// <summary>
    /// Marks the sender's ServerPlayer ready, matched by team and slot. Once AllReadyCheck passes,
    /// the serving team is chosen and broadcast. An unknown team skips everything, but an unknown
    /// slot still runs the check.
    /// </summary>
    public void OnResGameReady(NetworkMessage pNetMsg)
    {
        ReqGameReady msg = pNetMsg.ReadMessage<ReqGameReady>();

        Team team = null;
        if (ServerGameManager.instance.team.TryGetValue(msg.team, out team))
        {
            ServerPlayer findPlayer = (ServerPlayer)(team.members.Find(x => x.slot == msg.slot));
            if (findPlayer != null)
            {
                findPlayer.isGameReady = true;
            }

            bool allReadyCheck = ServerGameManager.instance.AllReadyCheck();
            if (allReadyCheck)
            {
                TEAM attackTeam = ServerGameManager.instance.CalcServeSelect();
                ServerGameManager.instance.serveTeam = attackTeam;

                BroadCastServeSelect broadCastServeSelect = new BroadCastServeSelect();
                broadCastServeSelect.attackTeam = attackTeam;

                NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_SERVE_SELECT, broadCastServeSelect);
            }
        }
    }

    /// <summary>
    /// Marks the sender's serve-select as complete. The all-complete check runs even when the team
    /// or slot isn't found.
    /// </summary>
    public void OnResServeSelectComplete(NetworkMessage pNetMsg)
    {
        ReqServeSelectComplete msg = pNetMsg.ReadMessage<ReqServeSelectComplete>();

        Team team = null;
        if (ServerGameManager.instance.team.TryGetValue(msg.team, out team))
        {
            ServerPlayer findPlayer = team.members.Find(x => x.slot == msg.slot) as ServerPlayer;
            if(findPlayer != null)
            {
                findPlayer.isServeSelectComplete = true;
            }
        }

        bool allServeSelectCheck = ServerGameManager.instance.AllServeSelectCheck();
        if (allServeSelectCheck)
        {
            BroadCastServeStart broadCastServeStart = new BroadCastServeStart();
            broadCastServeStart.serveTeam = ServerGameManager.instance.serveTeam;
            // The serving slot is the serving team's active player index.
            broadCastServeStart.serveSlot = ServerGameManager.instance.team[broadCastServeStart.serveTeam].GetActivePlayerIdx();

            if(ServerGameManager.instance.changeList.Count > 0)
            {
                ServerGameManager.instance.GetChangeCharInfo();
            }

            NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_SERVE_START, broadCastServeStart);
        }
    }

    /// <summary>
    /// Handles one hit in a rally. It builds snapshots of both sides, asks Judgement whether a
    /// point was scored, then broadcasts the attack, score or game result.
    /// </summary>
    public void OnResUserAttack(NetworkMessage pNetMsg)
    {
        ReqUserAttack msg = pNetMsg.ReadMessage<ReqUserAttack>();

        if(ServerGameManager.instance.curState == GAME_PLAY_STATE.SERVE)
        {
            // The first attack after a serve moves play from SERVE to the rally state.
            ServerGameManager.instance.curState = GAME_PLAY_STATE.PINGPIONG;
        }

        // Judgement returns the scoring team, or TEAM.Null when no point was scored.
        TEAM attackTeam = GameInstance.instance.Judgement(msg, ServerGameManager.instance.team);

        AttackPlayerInfo attackPlayerInfo = new AttackPlayerInfo();
        DefencePlayerInfo defencePlayerInfo = new DefencePlayerInfo();

        TEAM attackPlayerTeam = msg.team;
        // The defender is always the team opposite the sender.
        TEAM defencePlayerTeam = Team.GetOther(msg.team);

        Team attackTeamRef = ServerGameManager.instance.team[attackPlayerTeam];
        Team defenceTeamRef = ServerGameManager.instance.team[defencePlayerTeam];

        ServerPlayer attackTeamActivePlayer = attackTeamRef.GetActiveSPlayer();
        ServerPlayer defenceTeamActivePlayer = defenceTeamRef.GetActiveSPlayer();

        //Attack,Defence 공용 타입
        attackPlayerInfo.team = attackPlayerTeam;
        // The attacker slot comes from the message; the defender slot comes from that team's
        // active player index.
        attackPlayerInfo.player_slot = msg.slot;
        attackPlayerInfo.character_slot = attackTeamActivePlayer.activeCharIdx;
        attackPlayerInfo.hp = attackTeamActivePlayer.GetActiveChar().health;
        attackPlayerInfo.chancePoint = attackTeamRef.chancePoint;

        defencePlayerInfo.team = defencePlayerTeam;
        defencePlayerInfo.player_slot = defenceTeamRef.GetActivePlayerIdx();
        defencePlayerInfo.character_slot = defenceTeamActivePlayer.activeCharIdx;
        defencePlayerInfo.hp = defenceTeamActivePlayer.GetActiveChar().health;
        defencePlayerInfo.chancePoint = defenceTeamRef.chancePoint;

        //점수난 경우
        if (attackTeam != TEAM.Null)
        {
            //서버에서 점수 처리 및 체크
            ServerGameManager.instance.AddTeamScore(attackTeam);
            // The first team to reach 5 wins: a score going from 4 to 5 ends the game here.
            if(ServerGameManager.instance.GetTeamScore(attackTeam) >= 5)
            {
                ServerGameManager.instance.curState = GAME_PLAY_STATE.GAME_REUSLT;

                BroadCastGameResult resultBroadCastGameResult = new BroadCastGameResult();
                resultBroadCastGameResult.A_teamScore = ServerGameManager.instance.GetTeamScore(TEAM.A);
                resultBroadCastGameResult.B_teamScore = ServerGameManager.instance.GetTeamScore(TEAM.B);
                resultBroadCastGameResult.winTeam = attackTeam;
                resultBroadCastGameResult.attackInfo = msg;
                resultBroadCastGameResult.attackPlayerInfo = attackPlayerInfo;
                resultBroadCastGameResult.defencePlayerInfo = defencePlayerInfo;
                resultBroadCastGameResult.playerResultInfo =  ServerGameManager.instance.calcGameResult(attackTeam);//ScoreResult 에 대한 정보

                NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_GAME_RESULT, resultBroadCastGameResult);
            }
            else
            {
                ServerGameManager.instance.curState = GAME_PLAY_STATE.SCORE_RESULT;
                // The scoring team serves next. The sender's team is then rotated, and it may not
                // be the scoring team.
                ServerGameManager.instance.serveTeam = attackTeam;

                BroadCastScoreResult resultBroadCastAttack = new BroadCastScoreResult();
                resultBroadCastAttack.winTeam = attackTeam;
                resultBroadCastAttack.A_teamScore = ServerGameManager.instance.GetTeamScore(TEAM.A);
                resultBroadCastAttack.B_teamScore = ServerGameManager.instance.GetTeamScore(TEAM.B);
                resultBroadCastAttack.attackInfo = msg;
                resultBroadCastAttack.attackPlayerInfo = attackPlayerInfo;
                resultBroadCastAttack.defencePlayerInfo = defencePlayerInfo;
                NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_SCORE_RESULT, resultBroadCastAttack);
                ServerGameManager.instance.team[msg.team].ShiftPlayer();
            }
        }
        else
        {
            BroadCastAttack broadCastAttack = new BroadCastAttack();
            broadCastAttack.attackInfo = msg;
            broadCastAttack.attackPlayerInfo = attackPlayerInfo;
            broadCastAttack.defencePlayerInfo = defencePlayerInfo;
            NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_ATTACK, broadCastAttack);
            // With no point, the attacking team rotates so its next member takes the following
            // turn.
            attackTeamRef.ShiftPlayer();
        }
    }

    //point 추가 or 취소
    public void OnResChangeCharacter(NetworkMessage pNetMsg)
    {
        ReqChangeCharacter msg = pNetMsg.ReadMessage<ReqChangeCharacter>();

        // Character change requests are accepted only in the SCORE_RESULT state and ignored
        // otherwise.
        if(ServerGameManager.instance.curState == GAME_PLAY_STATE.SCORE_RESULT)
        {
            if(msg.characaterChange.isAdd)
            {
                ServerGameManager.instance.AddCharacterChange(msg.characaterChange);
            }
            else
            {
                ServerGameManager.instance.CancelCharacterChange(msg.characaterChange);
            }
        }
    }

    //point 취소
    public void OnResChangeCharacterCancel(NetworkMessage pNetMsg)
    {
        ReqChangeCharacterCancel msg = pNetMsg.ReadMessage<ReqChangeCharacterCancel>();

        // Same state rule as OnResChangeCharacter.
        if (ServerGameManager.instance.curState == GAME_PLAY_STATE.SCORE_RESULT)
        {
            ServerGameManager.instance.CancelCharacterChange(msg.characaterChange);
        }
    }

    /// <summary>
    /// Marks the sender's score-result screen as done. Once all are done, it broadcasts the next
    /// serve along with any pending character changes.
    /// </summary>
    public void OnResScoreResultComplete(NetworkMessage pNetMsg)
    {
        ReqScoreResultComplete msg = pNetMsg.ReadMessage<ReqScoreResultComplete>();

        Team team = null;
        if (ServerGameManager.instance.team.TryGetValue(msg.team, out team))
        {
            ServerPlayer findPlayer = team.members.Find(x => x.slot == msg.slot) as ServerPlayer;
            if (findPlayer != null)
            {
                findPlayer.isScoreResultcomplete = true;
            }
        }

        bool allScoreResultComplete = ServerGameManager.instance.AllScoreResultComplete();
        if (allScoreResultComplete)
        {
            BroadCastServeStart broadCastServeStart = new BroadCastServeStart();
            broadCastServeStart.serveTeam = ServerGameManager.instance.serveTeam;
            broadCastServeStart.serveSlot = ServerGameManager.instance.team[broadCastServeStart.serveTeam].GetActivePlayerIdx();

            if (ServerGameManager.instance.changeList.Count > 0)
            {
                // Change info is read as a JSON string before ScoreResultCompleteInit runs; the
                // client parses it in OnResBroadServeStart.
                broadCastServeStart.charChangeInfo = ServerGameManager.instance.GetChangeCharInfo();
            }

            ServerGameManager.instance.ScoreResultCompleteInit();

            NetworkServer.SendToAll(MyMessageTypes.MSG_BROADCAST_SERVE_START, broadCastServeStart);
        }
    }

    
    private void SetupRegisterHandlerClient()
    {
        // client must already be set, which is why this runs after base.OnStartClient.
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_PLAYERINFO, OnResPlayerInfo);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_SERVE_SELECT, OnResBroadServeSelect);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_SERVE_START, OnResBroadServeStart);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_ATTACK, OnResBroadAttack);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_SCORE_RESULT, OnResBroadScoreResult);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_GAME_RESULT, OnResBroadGameResult);
        client.RegisterHandler(MyMessageTypes.MSG_GAME_LOG, OnResServerGameLog);
        client.RegisterHandler(MyMessageTypes.MSG_BROADCAST_CHANGE_SCENE, OnResBroadChangeScene);
    }

    public void OnResBroadServeSelect(NetworkMessage pNetMsg)
    {
        BroadCastServeSelect msg = pNetMsg.ReadMessage<BroadCastServeSelect>();

        GameManager.instance.ChangeStateServeSelect(msg.attackTeam);
    }

    public void OnResBroadServeStart(NetworkMessage pNetMsg)
    {
        BroadCastServeStart msg = pNetMsg.ReadMessage<BroadCastServeStart>();

        ChangeCharListJson charChangelistJson = null;
        List<CharacterChange> charChangeList = new List<CharacterChange>();

        // An empty charChangeInfo leaves an empty list rather than null for ChangeStateServe.
        if (!string.IsNullOrEmpty(msg.charChangeInfo))
        {
            charChangelistJson = JsonUtility.FromJson<ChangeCharListJson>(msg.charChangeInfo);

            charChangeList = charChangelistJson.changeList;
        }

        GameManager.instance.ChangeStateServe(msg.serveTeam, msg.serveSlot, charChangeList);
    }

    public void OnResBroadAttack(NetworkMessage pNetMsg)
    {
        BroadCastAttack msg = pNetMsg.ReadMessage<BroadCastAttack>();

        GameManager.instance.ChangeStatePingpong(msg.attackInfo, msg.attackPlayerInfo, msg.defencePlayerInfo);
    }

    public void OnResBroadScoreResult(NetworkMessage pNetMsg)
    {
        BroadCastScoreResult msg = pNetMsg.ReadMessage<BroadCastScoreResult>();

        //스코어 올림, 서브 교체해줌, userInfo, characterInfo 갱신
        GameManager.instance.ChangeStateAddScore(msg.attackInfo, msg.winTeam, msg.A_teamScore, msg.B_teamScore, msg.attackPlayerInfo, msg.defencePlayerInfo);
    }

    public void OnResBroadGameResult(NetworkMessage pNetMsg)
    {
        BroadCastGameResult msg = pNetMsg.ReadMessage<BroadCastGameResult>();

        ResultInfoJson resultInfoJson = null;
        List<GameUserResult> userResultList = new List<GameUserResult>();
        // Without result JSON, an empty list is passed on. The local user's own PvP result is
        // looked up by user_seq but only logged.
        if (!string.IsNullOrEmpty(msg.playerResultInfo))
        {
            resultInfoJson = JsonUtility.FromJson<ResultInfoJson>(msg.playerResultInfo);

            userResultList = resultInfoJson.playerResultList;

            UserPvpResultInfo userResult  = resultInfoJson.userPvpResultInfoList.Find(x => x.user_seq == GameInstance.instance.myInfo.user_seq);
            if(userResult != null)
            {
               Debug.Log("UserResult : " + userResult.user_seq);
            }
        }

        GameManager.instance.ChangeStateGameEnd(msg.attackInfo, msg.winTeam, msg.A_teamScore, msg.B_teamScore, msg.attackPlayerInfo, msg.defencePlayerInfo, userResultList);
    }
    
    public void OnResPlayerInfo(NetworkMessage pNetMsg)
    {
        JsonPlayerInfoMsg msg = pNetMsg.ReadMessage<JsonPlayerInfoMsg>();
        var info = JsonUtility.FromJson<CommonPlayerInfo>(msg.common_player_info);
     
        // Stores the broadcast info on the lobby slot whose userseq matches; unmatched messages
        // are not counted.
        for (int i = 0; i < lobbySlots.Length; ++i)
        {
            if (lobbySlots[i] != null)
            {
                if ((lobbySlots[i] as LobbyPlayer).userseq == info.user_seq)
                {
                    (lobbySlots[i] as LobbyPlayer).player_info = info;

                    receivePlayerInfo++;
                    break;
                }
            }
        }
        
        // Uses ==, so the reply goes out once, when the count reaches max_player: with 2 players,
        // the second matching message sends it.
        if (receivePlayerInfo == msg.max_player)
        {
            client.Send(MyMessageTypes.MSG_ALLPLAYERINFO_RECIEVE, new EmptyMessage());
        }
    }

    public void OnResServerGameLog(NetworkMessage pNetMsg)
    {
        var msg = pNetMsg.ReadMessage<ReqServerGameLog>();
        Debug.Log(">>>GameLog : "+ msg.log);
    }

    public void OnResBroadChangeScene(NetworkMessage pNetMsg)
    {
        Debug.Log("OnResBroadChangeScene");
        GameManager.instance.GoPVP();
    }

    /// <summary>
    /// Requires client to be set; among the Req* methods, only ReqPingCheck checks it for null.
    /// </summary>
    public void ReqGameReady(ReqGameReady req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_GAME_READY, req);
    }

    public void ReqServeSelectComplete(ReqServeSelectComplete req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_SERVESELECT_COMPLETE, req);
    }

    public void ReqUserAttack(ReqUserAttack req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_USER_ATTACK, req);
    }

    public void ReqChangeCharacter(ReqChangeCharacter req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_CHANGE_CHARACTER, req);
    }

    public void ReqChangeCharacterCancel(ReqChangeCharacterCancel req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_CHANGE_CHARACTER_CANCEL, req);
    }

    public void ReqScoreResultComplete(ReqScoreResultComplete req)
    {
        bool success = client.Send(MyMessageTypes.MSG_REQ_SCORE_RESULT_COMPLETE, req);
    }


    public void ReqPingCheck()
    {
        EmptyMessage msg = new EmptyMessage();
        if (client != null)
        {
            client.Send(MyMessageTypes.MSG_PING_CHECK, msg);
        }
    }

    public void ReqServerLog(string log)
    {
        // Runs only on an active server; every client logs the text in OnResServerGameLog.
        if(NetworkServer.active)
        {
            ReqServerGameLog msg = new ReqServerGameLog();
            msg.log = log;
            NetworkServer.SendToAll(MyMessageTypes.MSG_GAME_LOG, msg);
        }
    }
}
