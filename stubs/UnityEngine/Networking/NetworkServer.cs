// Stand-in for the Unity engine's UNET (UnityEngine.Networking): the server side, in this process only.
// Nothing listens on a socket: handlers are registered, players are added to the connections handed in,
// and messages to clients are serialized with no transport to carry them.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>
    /// A connection joins the connections list here only when SetPlayer gives it a player, so
    /// SendToAll and numPlayers never see a connection that has none, while Unity lists every
    /// accepted connection.
    /// </summary>
    public class NetworkServer
    {
        static readonly Dictionary<short, NetworkMessageDelegate> s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
        static uint s_NextNetId = 1;

        public static bool active { get; internal set; }

        // No client runs inside the server process here.
        public static bool localClientActive { get { return false; } }

        internal static List<NetworkConnection> connections { get { return s_Connections; } }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            s_Handlers[msgType] = handler;
        }

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            bool result = true;
            foreach (var conn in s_Connections.ToArray())
                result &= conn.Send(msgType, msg);
            return result;
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            // Unlike Unity, which refuses a player with no NetworkIdentity and a controller id
            // that already holds a player, SetPlayer adds the component and overwrites that
            // controller.
            return SetPlayer(conn, player, playerControllerId);
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            foreach (var old in conn.playerControllers)
            {
                if (old.IsValid && old.playerControllerId == playerControllerId && old.gameObject != null && old.gameObject != player)
                {
                    var oldIdentity = old.gameObject.GetComponent<NetworkIdentity>();
                    if (oldIdentity != null)
                        oldIdentity.connectionToClient = null;
                }
            }
            return SetPlayer(conn, player, playerControllerId);
        }

        static bool SetPlayer(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            if (conn == null || player == null || playerControllerId < 0)
                return false;
            var identity = player.GetComponent<NetworkIdentity>();
            if (identity == null)
                identity = player.AddComponent<NetworkIdentity>();
            if (identity.netId.Value == 0)
                identity.netId = new NetworkInstanceId(s_NextNetId++);
            identity.connectionToClient = conn;
            identity.playerControllerId = playerControllerId;
            identity.isServer = true;
            conn.SetPlayerController(new PlayerController(player, playerControllerId));
            if (!s_Connections.Contains(conn))
                s_Connections.Add(conn);
            return true;
        }

        internal static bool RemoveConnection(NetworkConnection conn)
        {
            return s_Connections.Remove(conn);
        }

        // The players of a dropped connection go away with it.
        internal static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            foreach (var player in conn.playerControllers)
            {
                if (player.IsValid && player.gameObject != null)
                    Object.Destroy(player.gameObject);
            }
            conn.playerControllers.Clear();
            s_Connections.Remove(conn);
        }

        internal static void Shutdown()
        {
            active = false;
            s_Connections.Clear();
            s_Handlers.Clear();
        }
    }
}
