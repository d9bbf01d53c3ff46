/*
 * Runs a UNet lobby player that keeps a team number, a user sequence number and an info-set flag
 * as synchronized variables, and passes a game-start stage from the server to clients. Entering
 * the lobby or gaining authority reports to UnetManager and sends a ready message, and the setinfo
 * hook sends readiness again on the owning client. The property setters mark dirty bits 1, 2 and 4
 * for teamNo, userseq and setinfo. OnSerialize writes those fields in that order and OnDeserialize
 * reads them back in the same order, running the hooks for teamNo and setinfo. CallRpcGameStart
 * packs the stage on the server, and RpcGameStart stores it on clients and starts the PVP setup.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Network.Packet;
using Network.Protocols;

public class LobbyPlayer : NetworkLobbyPlayer
{
    /// <summary>
    /// Dirty bit 1. On clients the hook runs from OnDeserialize when a delta carries a new team
    /// number.
    /// </summary>
    [SyncVar(hook = "OnTeamNo")]
    public int teamNo = 0;

    /// <summary>
    /// Dirty bit 2. It has no hook, so an incoming delta assigns the field directly.
    /// </summary>
    [SyncVar]
    public System.Int64 userseq = 0;

    // 일단 NetworkLobbyServer가 다른 컴퓨터에서 돌아갈것을 대비하여 
    // OnServerAddPlayer 에서 큰 의미가 없는 정보를 넘겨주려고 했지만불가능해서 
    // 객체를 생성하고 Oncliententer에서 알맞는 정보를 세팅하려고 했지만 
    // OnClientEnter에서 하면 같은 컴퓨터에 로그인한 클라들의 정보를 덮어씌우는 문제가 생겨서
    // 최후의 수단으로 서버에 정보를 보내고 서버에서 값을 캐싱하는방식으로 변경
    public CommonPlayerInfo player_info = new CommonPlayerInfo();

    // 여러 플랫폼을 공유하면 userseq가 겹칠수 있기때문에 GL session id도 같이 세팅
    public string glSessionId = string.Empty;

    /// <summary>
    /// Dirty bit 4. Its hook may send the ready message on the owning client.
    /// </summary>
    [SyncVar(hook = "OnSetInfo")]
    public bool setinfo = false;

    /// <summary>
    /// Not synchronized. Only RpcGameStart sets it.
    /// </summary>
    public int stage = 0;

    /// <summary>
    /// Set in the static constructor. The same id registers the incoming handler and tags the
    /// outgoing RPC, so both sides must agree on it.
    /// </summary>
    private static int kRpcRpcGameStart;

    ////////////////////////////////로비 레디 프로세스/////////////////////////////////
    public override void OnClientEnterLobby()
    {
        base.OnClientEnterLobby();
        if (UnetManager.instance != null)
        {
            // The count change is 1 here, 0 in SetupLocalPlayer and -1 in OnDestroy.
            UnetManager.instance.OnPlayersNumberModified(1);
        }

        if (isLocalPlayer)
        {
            SetupLocalPlayer();
        }
        else if( isClient )
        {
            SetupOtherPlayer();
        }
    }

    // USERINFO
    public override void OnStartAuthority()
    {
        base.OnStartAuthority();
        // SetupLocalPlayer can also run from OnClientEnterLobby, so the ready message may be sent
        // from both paths.
        SetupLocalPlayer();
    }

    void SetupOtherPlayer()
    {
    }

    //This is the setup for our local player
    void SetupLocalPlayer()
    {
        if (UnetManager.instance != null)
        {
            UnetManager.instance.OnPlayersNumberModified(0);
        }

        //When this client presses the "Ready" button, this will set readyToBegin = true
        SendReadyToBeginMessage();
    }

    public void OnReadyClick()
    {
        //this function is ONLY called when this object is a local player

        SendReadyToBeginMessage();
    }

    public void OnTeamNo(int pTeamNo)
    {
        NetworkteamNo = pTeamNo;
    }

    public void OnSetInfo(bool pSetInfo)
    {
        Networksetinfo = pSetInfo;
        // Only the client that owns this object sends readiness, so each player's ready state
        // comes from its own connection.
        if (hasAuthority)
        {
            SendReadyToBeginMessage();
        }
    }

    public void OnJsonInfo(string pJsonInfo)
    {
        // FromJson on the next line replaces this instance. Only its player_info is kept.
        Network.Protocols.P_PlayInfo.Res p_info = new Network.Protocols.P_PlayInfo.Res();
        p_info = JsonUtility.FromJson<Network.Protocols.P_PlayInfo.Res>(pJsonInfo);

        player_info = p_info.player_info;
    }

    [ClientRpc]
    public void RpcGameStart(int pStage)
    {
        // Stored before PVP_Setting receives this object, so the stage is already in place.
        stage = pStage;

        // pvp로 전투 시작
        if(isClient)
            GameManager.instance.PVP_Setting(this,hasAuthority);
    }

    public void OnDestroy()
    {
        if (UnetManager.instance != null)
        {
            UnetManager.instance.OnPlayersNumberModified(-1);
        }
    }


    	
// [SYNCVAR]

    public int NetworkteamNo
    {
        get
        {
            return teamNo;
        }
        [param: In]
        set
        {
            int num = value;
            // On a host the local client gets no deserialization of its own change, so the setter
            // calls the hook directly. The guard stops recursion when the hook assigns this same
            // property, as OnTeamNo does.
            if ((UnityEngine.Networking.NetworkServer.localClientActive) && (!base.syncVarHookGuard))
            {
                base.syncVarHookGuard = true;
                OnTeamNo( value);
                base.syncVarHookGuard = false;
            }
            // SetSyncVar with bit 1 marks teamNo dirty for the next OnSerialize.
            base.SetSyncVar<int>( num, ref teamNo, 1);
        }
    }

	private void UNetVersion()
	{
	}

    public System.Int64 Networkuserseq
    {
        get
        {
            return userseq;
        }
        [param: In]
        set
        {
            // Bit 2. No hook call is needed because userseq has no hook.
            base.SetSyncVar<System.Int64>(value, ref userseq, 2u);
        }
    }

    public bool Networksetinfo
    {
        get
        {
            return setinfo;
        }
        [param: In]
        set
        {
            bool flag = value;
            if ((UnityEngine.Networking.NetworkServer.localClientActive) && (!base.syncVarHookGuard))
            {
                base.syncVarHookGuard = true;
                OnSetInfo(value);
                base.syncVarHookGuard = false;
            }
            // Bit 4 matches the mask test for setinfo in OnSerialize and OnDeserialize.
            base.SetSyncVar<bool>(flag, ref setinfo, 4u);
        }
    }


// [RPC]
    protected static void InvokeRpcRpcGameStart(NetworkBehaviour obj, NetworkReader reader)
    {
        // Runs when the registered RPC arrives. It reads the stage as a packed uint and casts it
        // back to int.
        if (!UnityEngine.Networking.NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcGameStart called on server.");
        }
        else
        {
            ((LobbyPlayer)obj).RpcGameStart((int)reader.ReadPackedUInt32());
        }
    }

    public void CallRpcGameStart(int pStage)
    {

        if (!UnityEngine.Networking.NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcGameStart called on client.");
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            // The message starts with a zero length placeholder and UNet's RPC message type 2,
            // followed by the RPC id, the netId and the stage.
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)LobbyPlayer.kRpcRpcGameStart);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)pStage);
            // The message is sent on channel 0.
            this.SendRPCInternal(networkWriter, 0, "RpcGameStart");
        }

    }
    static LobbyPlayer()
    {
        LobbyPlayer.kRpcRpcGameStart = -1566111293;
        // Routes incoming RPCs that carry this id to InvokeRpcRpcGameStart for LobbyPlayer
        // objects.
        NetworkBehaviour.RegisterRpcDelegate(typeof(LobbyPlayer), LobbyPlayer.kRpcRpcGameStart, new NetworkBehaviour.CmdDelegate(LobbyPlayer.InvokeRpcRpcGameStart));
        NetworkCRC.RegisterBehaviour("LobbyPlayer", 0);
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result2;
        bool result = ((base.OnSerialize(writer, forceAll)));
        // An initial snapshot writes all three fields with no mask, in the order OnDeserialize
        // reads them.
        if (forceAll)
        {
            writer.WritePackedUInt32((uint)this.teamNo);
            writer.WritePackedUInt64((ulong)this.userseq);
            writer.Write(this.setinfo);
            result2 = (true);
            return result2;
        }
        result2 = (false);
        // The dirty mask is written once, just before the first dirty field. With dirty bits 5,
        // the writer emits mask 5, then teamNo, then setinfo.
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!result2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result2 = (true);
            }
            writer.WritePackedUInt32((uint)this.teamNo);
        }
        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!result2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result2 = (true);
            }
            writer.WritePackedUInt64((ulong)this.userseq);
        }

        if ((base.syncVarDirtyBits & 4u) != 0u)
        {
            if (!result2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result2 = (true);
            }
            writer.Write(this.setinfo);
        }
        // If no field was written, the mask is still written, because the reader always reads one.
        // result2 stays false in this case.
        if (!result2)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);

        }
        return result | result2;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        // Initial state assigns the fields without running hooks. A delta reads the mask and then
        // only the flagged fields, in bit order.
        if (initialState)
        {
            this.teamNo = (int)reader.ReadPackedUInt32();
            this.userseq = (long)reader.ReadPackedUInt64();
            this.setinfo = reader.ReadBoolean();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0)
        {
            this.OnTeamNo((int)reader.ReadPackedUInt32());
        }
        if ((num & 2) != 0)
        {
            this.userseq = (long)reader.ReadPackedUInt64();
        }
        if ((num & 4) != 0)
        {
            this.OnSetInfo(reader.ReadBoolean());
        }
    }

}
