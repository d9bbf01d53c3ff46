// Stand-in for the Unity engine's UNET (UnityEngine.Networking): messages, message ids and small helpers.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Deserialize(NetworkReader reader) { }
        public virtual void Serialize(NetworkWriter writer) { }
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public int channelId;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    public class MsgType
    {
        public const short LobbyAddPlayerFailed = 45;
    }

    public struct NetworkInstanceId
    {
        readonly uint m_Value;

        public NetworkInstanceId(uint value) { m_Value = value; }

        public uint Value { get { return m_Value; } }

        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value != b.m_Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId && ((NetworkInstanceId)obj).m_Value == m_Value; }
        public override int GetHashCode() { return (int)m_Value; }
        public override string ToString() { return m_Value.ToString(); }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SyncVarAttribute : System.Attribute
    {
        public string hook;
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ClientRpcAttribute : System.Attribute
    {
    }

    public class NetworkCRC
    {
        static readonly Dictionary<string, int> s_Scripts = new Dictionary<string, int>();

        public static void RegisterBehaviour(string name, int channel)
        {
            s_Scripts[name] = channel;
        }
    }

    public class LogFilter
    {
        /// <summary>
        /// Always true in this stub, while in UNET it follows LogFilter.currentLogLevel and becomes
        /// false once that level is set above warnings.
        /// </summary>
        public static bool logWarn { get { return true; } }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class EmptyMessage : MessageBase
    {
        public override void Deserialize(NetworkReader reader) { }
        public override void Serialize(NetworkWriter writer) { }
    }
}

// Namespaces that the project names in a `using` only.
namespace UnityEngine.Networking.Match
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Networking.Types
{
    internal static class NamespacePlaceholder { }
}
