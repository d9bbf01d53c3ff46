// Stand-in for the Unity engine's UNET (UnityEngine.Networking): NetworkManager and NetworkLobbyManager.
// StartServer runs the server side in this process (no socket is opened); StartClient makes a client
// that never connects, since there is no network to reach a server over.
namespace UnityEngine.Networking
{
    /// <summary>
    /// s_Current holds the manager whose StartServer or StartClient ran last; dropped connections
    /// and ready lobby players reach its server callbacks through it in this process.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        internal static NetworkManager s_Current;

        public bool isNetworkActive;
        public NetworkClient client;

        public int networkPort { get; set; } = 7777;
        public string networkAddress { get; set; } = "localhost";
        public bool useWebSockets { get; set; }
        public bool autoCreatePlayer { get; set; } = true;
        public bool clientLoadedScene { get; set; }

        public int numPlayers
        {
            get
            {
                int count = 0;
                foreach (var conn in NetworkServer.connections)
                    foreach (var player in conn.playerControllers)
                        if (player.IsValid)
                            count++;
                return count;
            }
        }

        public bool StartServer()
        {
            s_Current = this;
            NetworkServer.active = true;
            isNetworkActive = true;
            OnStartServer();
            return true;
        }

        public void StopServer()
        {
            if (!NetworkServer.active)
                return;
            OnStopServer();
            NetworkServer.Shutdown();
            isNetworkActive = false;
        }

        /// <summary>
        /// Unity's StartClient also connects the new client to networkAddress and networkPort; here
        /// the client is only created and handed to OnStartClient.
        /// </summary>
        public NetworkClient StartClient()
        {
            s_Current = this;
            isNetworkActive = true;
            client = new NetworkClient();
            OnStartClient(client);
            return client;
        }

        public virtual void OnStartServer() { }

        public virtual void OnStopServer() { }

        public virtual void OnStartClient(NetworkClient client) { }

        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
        {
            OnServerAddPlayer(conn, playerControllerId);
        }

        public virtual void OnServerSceneChanged(string sceneName) { }

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (!clientLoadedScene)
            {
                ClientScene.Ready(conn);
                if (autoCreatePlayer)
                    ClientScene.AddPlayer(conn, 0, null);
            }
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            if (client != null)
            {
                client.Disconnect();
                client.Shutdown();
                client = null;
            }
            ClientScene.DestroyAllClientObjects();
            isNetworkActive = NetworkServer.active;
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }

        public virtual void OnClientNotReady(NetworkConnection conn) { }
    }

    public class NetworkLobbyManager : NetworkManager
    {
        public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

        public int maxPlayers { get; set; } = 4;
        public int maxPlayersPerConnection { get; set; } = 1;
        public string lobbyScene { get; set; } = "";
        public GameObject gamePlayerPrefab { get; set; }
        public NetworkLobbyPlayer lobbyPlayerPrefab { get; set; }

        public override void OnStartServer()
        {
            if (lobbySlots.Length == 0)
                lobbySlots = new NetworkLobbyPlayer[maxPlayers];
        }

        public override void OnStartClient(NetworkClient lobbyClient)
        {
            if (lobbySlots.Length == 0)
                lobbySlots = new NetworkLobbyPlayer[maxPlayers];
        }

        /// <summary>
        /// Unity also drops a connection that arrives while the active scene is not the lobby
        /// scene; only the player count is checked here.
        /// </summary>
        public override void OnServerConnect(NetworkConnection conn)
        {
            if (numPlayers >= maxPlayers)
                conn.Disconnect();
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            for (int i = 0; i < lobbySlots.Length; i++)
            {
                if (lobbySlots[i] != null && lobbySlots[i].connectionToClient == conn)
                    lobbySlots[i] = null;
            }
            base.OnServerDisconnect(conn);
        }

        // Puts a new lobby player for the connection in the first free slot.
        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            // Unity's version also refuses players outside the lobby scene and first asks
            // OnLobbyServerCreateLobbyPlayer for the object; here a missing prefab just returns,
            // with no failure message sent.
            if (lobbyPlayerPrefab == null)
                return;

            int controllers = 0;
            foreach (var player in conn.playerControllers)
                if (player.IsValid)
                    controllers++;
            int slot = System.Array.IndexOf(lobbySlots, null);
            if (controllers >= maxPlayersPerConnection || slot < 0)
            {
                conn.Send(MsgType.LobbyAddPlayerFailed, new NetworkSystem.EmptyMessage());
                return;
            }

            GameObject go = Instantiate(lobbyPlayerPrefab.gameObject);
            var lobbyPlayer = go.GetComponent<NetworkLobbyPlayer>();
            lobbyPlayer.slot = (byte)slot;
            lobbySlots[slot] = lobbyPlayer;
            NetworkServer.AddPlayerForConnection(conn, go, playerControllerId);
        }

        public override void OnClientConnect(NetworkConnection conn)
        {
            OnLobbyClientConnect(conn);
            OnLobbyClientEnter();
            base.OnClientConnect(conn);
        }

        public override void OnServerSceneChanged(string sceneName)
        {
            OnLobbyServerSceneChanged(sceneName);
        }

        public virtual void OnLobbyClientEnter() { }

        public virtual void OnLobbyClientConnect(NetworkConnection conn) { }

        public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }

        public virtual void OnLobbyServerSceneChanged(string sceneName) { }

        public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId)
        {
            return null;
        }

        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
        {
            return true;
        }

        // Called when every player in the lobby is ready. With no play scene to send them to, the base does nothing.
        public virtual void OnLobbyServerPlayersReady() { }

        public void TryToAddPlayer()
        {
            // This always returns in this stub, since NetworkClient.active is only ever set to
            // false here, whereas a started Unity client makes it true.
            if (!NetworkClient.active || client == null)
                return;
            short controllerId = 0;
            if (client.connection != null)
                foreach (var player in client.connection.playerControllers)
                    if (player.IsValid)
                        controllerId++;
            ClientScene.AddPlayer(client.connection, controllerId, null);
        }

        // The server's check after a ready message: when every lobby player is ready, the lobby is done.
        internal void CheckReadyToBegin()
        {
            int players = 0;
            int ready = 0;
            foreach (var lobbyPlayer in lobbySlots)
            {
                if (lobbyPlayer == null)
                    continue;
                players++;
                if (lobbyPlayer.readyToBegin)
                    ready++;
            }
            if (players == 0 || ready < players)
                return;
            foreach (var lobbyPlayer in lobbySlots)
                if (lobbyPlayer != null)
                    lobbyPlayer.readyToBegin = false;
            OnLobbyServerPlayersReady();
        }
    }
}
