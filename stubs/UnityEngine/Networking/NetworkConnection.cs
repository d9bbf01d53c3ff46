// Stand-in for the Unity engine's UNET (UnityEngine.Networking): a connection and its player controllers.
// There is no transport here: Send serializes the message and nothing carries it further.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class PlayerController
    {
        public short playerControllerId = -1;
        public GameObject gameObject;

        public PlayerController() { }

        internal PlayerController(GameObject go, short playerControllerId)
        {
            gameObject = go;
            this.playerControllerId = playerControllerId;
        }

        public bool IsValid { get { return playerControllerId != -1; } }
    }

    public class NetworkConnection
    {
        static int s_NextConnectionId = 1;

        public int connectionId = -1;
        readonly List<PlayerController> m_PlayerControllers = new List<PlayerController>();
        internal bool isReady;
        internal bool isConnected = true;

        public NetworkConnection()
        {
            connectionId = s_NextConnectionId++;
        }

        public List<PlayerController> playerControllers { get { return m_PlayerControllers; } }

        public virtual bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected)
                return false;
            var writer = new NetworkWriter();
            writer.Write(msgType);
            msg.Serialize(writer);
            return true;
        }

        // On the server side this is the connection dropping: the server forgets it and the manager hears of it.
        public void Disconnect()
        {
            if (!isConnected)
                return;
            isConnected = false;
            isReady = false;
            NetworkServer.RemoveConnection(this);
            if (NetworkServer.active && NetworkManager.s_Current != null)
                NetworkManager.s_Current.OnServerDisconnect(this);
        }

        internal void SetPlayerController(PlayerController player)
        {
            while (player.playerControllerId >= m_PlayerControllers.Count)
                m_PlayerControllers.Add(new PlayerController());
            m_PlayerControllers[player.playerControllerId] = player;
        }

        public override string ToString()
        {
            return "connectionId: " + connectionId + " isReady: " + isReady;
        }
    }
}
