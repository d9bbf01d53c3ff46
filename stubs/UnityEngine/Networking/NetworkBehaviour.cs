// Stand-in for the Unity engine's UNET (UnityEngine.Networking): NetworkIdentity, NetworkBehaviour and
// NetworkLobbyPlayer. SyncVars are plain fields with dirty bits; there is no client here to receive RPCs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }

        internal bool isServer;
        internal NetworkConnection connectionToClient;
        internal short playerControllerId = -1;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        static readonly Dictionary<int, CmdDelegate> s_RpcHandlers = new Dictionary<int, CmdDelegate>();

        uint m_SyncVarDirtyBits;

        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }

        public bool isServer
        {
            get { var id = identity; return NetworkServer.active && id != null && id.isServer; }
        }

        public bool isClient { get { return NetworkClient.active; } }

        // Objects are only ever spawned on the server here, so none is a client's own.
        public bool isLocalPlayer { get { return false; } }
        public bool hasAuthority { get { return false; } }

        public NetworkConnection connectionToClient
        {
            get { var id = identity; return id != null ? id.connectionToClient : null; }
        }

        public short playerControllerId
        {
            get { var id = identity; return id != null ? id.playerControllerId : (short)-1; }
        }

        protected uint syncVarDirtyBits { get { return m_SyncVarDirtyBits; } }

        protected bool syncVarHookGuard { get; set; }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (!EqualityComparer<T>.Default.Equals(value, fieldValue))
            {
                m_SyncVarDirtyBits |= dirtyBit;
                fieldValue = value;
            }
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            s_RpcHandlers[cmdHash] = func;
        }

        // The server sends the call to the ready clients; no transport carries it here.
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
                Debug.LogWarning("ClientRpc " + rpcName + " called on un-spawned object: " + name);
        }

        public virtual void OnStartClient() { }

        public virtual void OnStartAuthority() { }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            if (!initialState)
                writer.WritePackedUInt32(0);
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (!initialState)
                reader.ReadPackedUInt32();
        }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        public byte slot { get; set; }

        public bool readyToBegin { get; set; }

        public virtual void OnClientEnterLobby() { }

        // The request goes to the server; with no transport it reaches the server only when that runs in this process.
        public void SendReadyToBeginMessage()
        {
            var manager = NetworkManager.s_Current as NetworkLobbyManager;
            if (!NetworkServer.active || manager == null)
                return;
            readyToBegin = true;
            manager.CheckReadyToBegin();
        }

        // Asks the server to remove this (local, not yet ready) player; no client-side player exists here.
        public void RemovePlayer()
        {
        }

        public override bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            writer.WritePackedUInt32(1);
            writer.WritePackedUInt32(slot);
            writer.Write(readyToBegin);
            return true;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (reader.ReadPackedUInt32() == 0)
                return;
            slot = (byte)reader.ReadPackedUInt32();
            readyToBegin = reader.ReadBoolean();
        }
    }
}
