// Stand-in for the Unity engine's UNET (UnityEngine.Networking): the client side. Nothing opens a socket,
// so a client here never reaches a server.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
        NetworkConnection m_Connection;

        public static bool active { get; private set; }

        public NetworkConnection connection { get { return m_Connection; } }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            m_Handlers[msgType] = handler;
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (m_Connection == null)
                return false;
            return m_Connection.Send(msgType, msg);
        }

        public virtual void Disconnect()
        {
            if (m_Connection != null)
            {
                m_Connection.Disconnect();
                m_Connection = null;
            }
        }

        public void Shutdown()
        {
            m_Handlers.Clear();
            active = false;
        }
    }

    public class ClientScene
    {
        public static bool Ready(NetworkConnection conn)
        {
            if (conn == null)
                return false;
            conn.isReady = true;
            return true;
        }

        // The request goes to the server over readyConn; with no transport nothing carries it.
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
        {
            return readyConn != null && playerControllerId >= 0;
        }

        // No objects are ever spawned on a client here.
        public static void DestroyAllClientObjects()
        {
        }
    }
}
