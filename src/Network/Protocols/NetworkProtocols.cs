/*
 * Defines the UNET MessageBase messages sent during a match: roster changes, connected-player
 * info, player info as one string, ready and serve-selection handshakes, serve start and per-hit
 * attack reports. Each class writes its fields in a fixed order in Serialize and reads them back
 * in the same order in Deserialize, so sender and receiver must share that layout byte for byte.
 * Enums travel as fixed four-byte ints, and slots, sequences and ids as packed unsigned integers.
 * Strings, flags and floats go through the writer's own overloads. Only ReqUserAttack derives a
 * value locally instead of sending it.
 */
using UnityEngine;
using UnityEngine.Networking;
using Network.Protocols;
using Network.Packet;

namespace Network.Protocols
{
[System.Serializable]
public class CharacterChange : MessageBase
{
    public TEAM teamSide;

    public int playerSlot;

    public bool isAdd;

    public string char_id;

    public override void Serialize(NetworkWriter writer)
    {
        // The enum is cast to int and written as four fixed bytes; Deserialize reads it back with
        // ReadInt32 and casts to TEAM, so even a value with no named member round-trips.
        writer.Write((int)teamSide);
        // A negative slot becomes a large uint here and comes back intact through the int cast on
        // read, but it takes the widest packed form.
        writer.WritePackedUInt32((uint)playerSlot);
        writer.Write(isAdd);
        writer.Write(char_id);
    }

    public override void Deserialize(NetworkReader reader)
    {
        // Reads must follow the exact order of the writes in Serialize; swapping two reads
        // misaligns every field after them in the stream.
        teamSide = (TEAM)reader.ReadInt32();
        playerSlot = (int)reader.ReadPackedUInt32();

        isAdd = reader.ReadBoolean();
        char_id = reader.ReadString();
    }
}



/// <summary>
/// 접속 플레이어 정보 GL
/// </summary>
[System.Serializable]
public class GLPlayerInfo : MessageBase
{
    /// <summary>
    /// Declared first but written last: the wire order is nick, session id, then user_seq, and
    /// Deserialize follows that wire order, not the declaration order.
    /// </summary>
    public long user_seq;

    /// <summary>
    /// Starts as an empty string rather than null, so a default-constructed message already has a
    /// string to write.
    /// </summary>
    public string nick = string.Empty;

    public string playerSessionId = string.Empty;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(nick);
        writer.Write(playerSessionId);
        // The long is reinterpreted as ulong for packed writing and cast back to long on read, so
        // a negative sequence survives unchanged.
        writer.WritePackedUInt64((ulong)user_seq);
    }

    public override void Deserialize(NetworkReader reader)
    {
        nick = reader.ReadString();
        playerSessionId = reader.ReadString();
        user_seq = (long)reader.ReadPackedUInt64();
    }
}


/// <summary>
/// 플레이어 정보 Common player info (String Json)
/// </summary>
[System.Serializable]
public class JsonPlayerInfoMsg : MessageBase
{
    public string common_player_info;

    public int max_player;
    
    public override void Serialize(NetworkWriter writer)
    {
        // The whole player record travels as one string, so the receiver has to parse it after
        // Deserialize; only max_player is sent as a separate field.
        writer.Write(common_player_info);
        writer.WritePackedUInt32((uint)max_player);
    }
    public override void Deserialize(NetworkReader reader)
    {
        common_player_info = reader.ReadString();
        max_player = (int)reader.ReadPackedUInt32();
    }
}


/// <summary>
/// 팀원의 게임준비 완료 이벤트 
/// </summary>
[System.Serializable]
public class ReqGameReady : MessageBase
{
    public TEAM team;

    public int slot;

    public override void Serialize(NetworkWriter writer)
    {
        // Uses the same layout as ReqServeSelectComplete (int team, then packed slot), so the
        // bytes alone cannot tell the two messages apart.
        writer.Write((int)team);
        writer.WritePackedUInt32((uint)slot);
    }
    public override void Deserialize(NetworkReader reader)
    {
        team = (TEAM)reader.ReadInt32();
        slot = (int)reader.ReadPackedUInt32();
    }
}


/// <summary>
/// 서브권 선택 시작 이벤트 
/// </summary>
[System.Serializable]
public class BroadCastServeSelect : MessageBase
{
    public TEAM attackTeam;

    public override void Serialize(NetworkWriter writer)
    {
        // Carries a single enum, written as four fixed bytes.
        writer.Write((int)attackTeam);
    }
    public override void Deserialize(NetworkReader reader)
    {
        attackTeam = (TEAM)reader.ReadInt32();
    }
}


/// <summary>
/// 서브권 선택 연출 완료 이벤트 
/// </summary>
[System.Serializable]
public class ReqServeSelectComplete : MessageBase
{
    public TEAM team;

    public int slot;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write((int)team);
        writer.WritePackedUInt32((uint)slot);
    }
    public override void Deserialize(NetworkReader reader)
    {
        team = (TEAM)reader.ReadInt32();
        slot = (int)reader.ReadPackedUInt32();
    }
}



/// <summary>
/// 경기 시작 서브 시작  - 4명 info 초기화
/// </summary>
[System.Serializable]
public class BroadCastServeStart : MessageBase
{
    public string charChangeInfo;
    public TEAM serveTeam;
    public int serveSlot;

    public override void Serialize(NetworkWriter writer)
    {
        // The string goes first, then the team as a fixed int and the slot as a packed uint;
        // Deserialize reads them in that same order.
        writer.Write(charChangeInfo);
        writer.Write((int)serveTeam);
        writer.WritePackedUInt32((uint)serveSlot);
    }
    public override void Deserialize(NetworkReader reader)
    {
        charChangeInfo = reader.ReadString();
        serveTeam = (TEAM)reader.ReadInt32();
        serveSlot = (int)reader.ReadPackedUInt32();
    }
}



/// <summary>
/// 유저 공격 이벤트
/// </summary>
[System.Serializable]
public class ReqUserAttack : MessageBase
{
    //기본 정보
    public TEAM team;

    public int slot;

    public int seq;//공격 번호

    //심판 정보
    public JUDGEMENT judge;

    public JUDGEMENT_TIME judge_time;

    public JUDGEMENT_FAIL fail_reason;

    public P_DIRECTION judge_direction;

    public int uuid;

    public JUDGE_FACT fact;

    public string skill_name;

    public bool isLeaderSkillAttack;
    public float ball_ratio;
    /// <summary>
    /// Computed, not serialized: the receiver rebuilds it from judge_direction and judge_time.
    /// FOREHAND maps BEFORE to FRONT and AFTER to BACK, BACKHAND swaps the two, and any other
    /// timing gives MIDDLE. For example, BACKHAND with BEFORE yields BACK.
    /// </summary>
    public P_POSITION ball_position {
        get {
            if (judge_direction == P_DIRECTION.FOREHAND) {
                return judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.FRONT :
                      (judge_time == JUDGEMENT_TIME.AFTER ? P_POSITION.BACK : P_POSITION.MIDDLE);
            } else {
                return judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.BACK :
                      (judge_time == JUDGEMENT_TIME.AFTER ? P_POSITION.FRONT : P_POSITION.MIDDLE);
            }
        }
    }
    public P_POSITION prev_ball_position;
    /// <summary>
    /// The -1 default is written as (uint)-1 = 4294967295 and read back as (int)4294967295 = -1, so
    /// the sentinel survives the unsigned packing.
    /// </summary>
    public int isSkillIndex = -1;

    public ATTACK_PATTERN attack_pattern;
    public ATTACK_PATTERN prev_attack_pattern;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write((int)team);
        writer.WritePackedUInt32((uint)slot);
        writer.WritePackedUInt32((uint)seq);
        writer.Write((int)judge);
        writer.Write((int)judge_time);
        writer.Write((int)fail_reason);
        writer.Write((int)judge_direction);
        writer.WritePackedUInt32((uint)uuid);
        writer.Write((int)fact);
        // Written before skill_name although it is declared after it; Deserialize reads it at this
        // same position.
        writer.WritePackedUInt32((uint)isSkillIndex);
        writer.Write(skill_name);
        writer.Write(isLeaderSkillAttack);
        writer.Write(ball_ratio);
        // Only the previous position is sent; each side derives the current one through
        // ball_position.
        writer.Write((int)prev_ball_position);
        writer.Write((int)attack_pattern);
        writer.Write((int)prev_attack_pattern);
    }

    /// <summary>
    /// Mirrors Serialize field by field, so a new field has to go at the same position in both
    /// methods.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        team = (TEAM)reader.ReadInt32();
        slot = (int)reader.ReadPackedUInt32();
        seq = (int)reader.ReadPackedUInt32();
        judge = (JUDGEMENT)reader.ReadInt32();
        judge_time = (JUDGEMENT_TIME)reader.ReadInt32();
        fail_reason = (JUDGEMENT_FAIL)reader.ReadInt32();
        judge_direction = (P_DIRECTION)reader.ReadInt32();
        uuid = (int)reader.ReadPackedUInt32();
        fact = (JUDGE_FACT)reader.ReadInt32();
        isSkillIndex = (int)reader.ReadPackedUInt32();
        skill_name = reader.ReadString();
        isLeaderSkillAttack = reader.ReadBoolean();
        ball_ratio = reader.ReadSingle();
        prev_ball_position = (P_POSITION)reader.ReadInt32();
        attack_pattern = (ATTACK_PATTERN)reader.ReadInt32();
        prev_attack_pattern = (ATTACK_PATTERN)reader.ReadInt32();
    }
}
}
