/*
 * Defines network messages for the match flow: attacks, score and game results, character changes,
 * per-player tallies and log lines. Each MessageBase subclass writes its fields to a NetworkWriter
 * in a fixed order and reads them back in the same order, with no field tags or length prefixes.
 * Nested messages are written inline through writer.Write(MessageBase), which calls their own
 * Serialize. They are read back with ReadMessage<T>, which builds a fresh object and runs its
 * Deserialize. Adding, removing or reordering a field therefore has to be done in both methods,
 * and in every build on both ends, at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


namespace Network.Protocols
{
    [System.Serializable]
    public class BroadCastAttack : MessageBase
    {
        public ReqUserAttack attackInfo;
        public AttackPlayerInfo attackPlayerInfo;
        public DefencePlayerInfo defencePlayerInfo;




        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(attackInfo);
            writer.Write(attackPlayerInfo);
            writer.Write(defencePlayerInfo);

        }
        /// <summary>
        /// Reads the three nested messages in the order Serialize wrote them; each ReadMessage call
        /// replaces the field with a new object.
        /// </summary>
        public override void Deserialize(NetworkReader reader)
        {
            attackInfo = reader.ReadMessage<ReqUserAttack>();
            attackPlayerInfo = reader.ReadMessage<AttackPlayerInfo>();
            defencePlayerInfo = reader.ReadMessage<DefencePlayerInfo>();

        }
    }


    
    [System.Serializable]
    public class Broad2CastAttack : MessageBase
    {
        public string game_title;
        public ReqUserAttack attackInfo;
        public AttackPlayerInfo attackPlayerInfo;
        public AttackPlayerInfo defencePlayerInfo;




        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(game_title);
            writer.Write(attackInfo);
            writer.Write(attackPlayerInfo);
            writer.Write(defencePlayerInfo);

        }
        public override void Deserialize(NetworkReader reader)
        {
            // The string comes first on the wire, so it is read before any nested message.
            this.game_title = reader.ReadString();
            attackInfo = reader.ReadMessage<ReqUserAttack>();
            attackPlayerInfo = reader.ReadMessage<AttackPlayerInfo>();
            // AttackPlayerInfo and DefencePlayerInfo write identical byte layouts, so either type
            // reads this block the same way.
            defencePlayerInfo = reader.ReadMessage<AttackPlayerInfo>();

        }
    }

    [System.Serializable]
    public class AttackPlayerInfo : MessageBase
    {
        public TEAM team;
        public int player_slot;
        public int character_slot;
        public float hp;
        public float chancePoint;
        public float ballspeed;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.team);

            // Packed ints take fewer bytes for small values, and a slot of 3 fits in one byte. A
            // negative int is cast to a large uint and cast back to the same negative value on
            // read, but it uses the widest packed form.
            writer.WritePackedUInt32((uint)this.player_slot);
            writer.WritePackedUInt32((uint)this.character_slot);

            writer.Write(this.hp);
            writer.Write(this.chancePoint);
            writer.Write(this.ballspeed);

        }
        public override void Deserialize(NetworkReader reader)
        {
            // The int is cast straight to TEAM without a range check, so an unknown number arrives
            // as an unnamed enum value.
            team = (TEAM)reader.ReadInt32();
            player_slot = (int)reader.ReadPackedUInt32();
            character_slot = (int)reader.ReadPackedUInt32();
            hp = reader.ReadSingle();
            chancePoint = reader.ReadSingle();
            ballspeed = reader.ReadSingle();

        }
    }

    [System.Serializable]
    public class DefencePlayerInfo : MessageBase
    {
        public TEAM team;
        public int player_slot;
        public int character_slot;
        public float hp;
        public float chancePoint;
        public float ballspeed;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.team);

            writer.WritePackedUInt32((uint)this.player_slot);
            writer.WritePackedUInt32((uint)this.character_slot);

            writer.Write(this.hp);
            writer.Write(this.chancePoint);
            writer.Write(this.ballspeed);

        }
        public override void Deserialize(NetworkReader reader)
        {
            team = (TEAM)reader.ReadInt32();
            player_slot = (int)reader.ReadPackedUInt32();
            character_slot = (int)reader.ReadPackedUInt32();
            hp = reader.ReadSingle();
            chancePoint = reader.ReadSingle();
            ballspeed = reader.ReadSingle();

        }
    }


    [System.Serializable]
    public class BroadCastScoreResult : MessageBase
    {
        public TEAM winTeam;
        public int A_teamScore;
        public int B_teamScore;

        public ReqUserAttack attackInfo;
        public AttackPlayerInfo attackPlayerInfo;
        public DefencePlayerInfo defencePlayerInfo;




        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.winTeam);;
            writer.WritePackedUInt32((uint)this.A_teamScore);
            writer.WritePackedUInt32((uint)this.B_teamScore);

            writer.Write(this.attackInfo);
            writer.Write(this.attackPlayerInfo);
            writer.Write(this.defencePlayerInfo);
        }

        

        /// <summary>
        /// The order must match Serialize: team, A score, B score, then the three nested messages.
        /// </summary>
        public override void Deserialize(NetworkReader reader)
        {
            this.winTeam = (TEAM)reader.ReadInt32();
            A_teamScore = (int)reader.ReadPackedUInt32();
            B_teamScore = (int)reader.ReadPackedUInt32();
            this.attackInfo = reader.ReadMessage<ReqUserAttack>();
            this.attackPlayerInfo = reader.ReadMessage<AttackPlayerInfo>();
            this.defencePlayerInfo = reader.ReadMessage<DefencePlayerInfo>();
            
        }
    }

    [System.Serializable]
    public class ReqScoreResultComplete : MessageBase
    {
        public TEAM team;
        public int slot;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.team);

            writer.WritePackedUInt32((uint)this.slot);

        }
        public override void Deserialize(NetworkReader reader)
        {

            team = (TEAM)reader.ReadInt32();

            this.slot = (int)reader.ReadPackedUInt32();
        }

    }

    [System.Serializable]
    public class ReqChangeCharacter : MessageBase
    {
        public CharacterChange characaterChange;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(this.characaterChange);
        }
        public override void Deserialize(NetworkReader reader)
        {

            this.characaterChange = reader.ReadMessage<CharacterChange>();
        }

    }
    [System.Serializable]
    public class ReqChangeCharacterCancel : MessageBase
    {
        public CharacterChange characaterChange;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(this.characaterChange);
        }
        public override void Deserialize(NetworkReader reader)
        {

            this.characaterChange = reader.ReadMessage<CharacterChange>();
        }

    }

    [System.Serializable]
    public class ChangeCharListJson
    {
        public List<CharacterChange> changeList = new List<CharacterChange>();
    }




    [System.Serializable]
    public class BroadCastGameResult : MessageBase
    {
        public TEAM winTeam;
        public int A_teamScore;
        public int B_teamScore;

        public ReqUserAttack attackInfo;
        public AttackPlayerInfo attackPlayerInfo;
        public DefencePlayerInfo defencePlayerInfo;
        public string playerResultInfo;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.winTeam);;
            writer.WritePackedUInt32((uint)this.A_teamScore);
            writer.WritePackedUInt32((uint)this.B_teamScore);

            writer.Write(this.attackInfo);
            writer.Write(this.attackPlayerInfo);
            writer.Write(this.defencePlayerInfo);
            // Written last, so older readers that stop after the defender block would miss it,
            // while readers of this class must read it last.
            writer.Write(playerResultInfo);
        }
        public override void Deserialize(NetworkReader reader)
        {
            this.winTeam = (TEAM)reader.ReadInt32();
            A_teamScore = (int)reader.ReadPackedUInt32();
            B_teamScore = (int)reader.ReadPackedUInt32();
            this.attackInfo = reader.ReadMessage<ReqUserAttack>();
            this.attackPlayerInfo = reader.ReadMessage<AttackPlayerInfo>();
            this.defencePlayerInfo = reader.ReadMessage<DefencePlayerInfo>();
            this.playerResultInfo = reader.ReadString();
            
        }
    }

    [System.Serializable]
    public class JudgementCnt : MessageBase
    {
        public int perfectCnt;
        public int greatCnt;
        public int goodCnt;
        public int badCnt;
        public int failCnt;
        public int allCnt;
        public int setCnt;
        public int skillCnt;  //Skill Use Count
        public int powerRallyCnt;
        public override void Serialize(NetworkWriter writer)
        {
            // Tallies written in field order: perfect, great, good, bad, fail, all, set, skill,
            // power rally. Deserialize reads them in that same order.
            writer.WritePackedUInt32((uint)this.perfectCnt);
            writer.WritePackedUInt32((uint)this.greatCnt);
            writer.WritePackedUInt32((uint)this.goodCnt);
            writer.WritePackedUInt32((uint)this.badCnt);
            writer.WritePackedUInt32((uint)this.failCnt);
            writer.WritePackedUInt32((uint)this.allCnt);
            writer.WritePackedUInt32((uint)this.setCnt);
            writer.WritePackedUInt32((uint)this.skillCnt);
            writer.WritePackedUInt32((uint)this.powerRallyCnt);

        }
        public override void Deserialize(NetworkReader reader)
        {
            this.perfectCnt = (int)reader.ReadPackedUInt32();
            this.greatCnt = (int)reader.ReadPackedUInt32();
            this.goodCnt = (int)reader.ReadPackedUInt32();
            this.badCnt = (int)reader.ReadPackedUInt32();
            this.failCnt = (int)reader.ReadPackedUInt32();
            this.allCnt = (int)reader.ReadPackedUInt32();
            this.setCnt = (int)reader.ReadPackedUInt32();
            this.skillCnt = (int)reader.ReadPackedUInt32();
            this.powerRallyCnt = (int)reader.ReadPackedUInt32();

        }
    }


    [System.Serializable]
    public class GameUserResult : MessageBase
    {
        public TEAM teamSide;
        public int playerSlot;
        /// <summary>
        /// Both nested objects start non-null, so a freshly built result can be serialized before
        /// any values are set. Deserialize swaps in new objects from ReadMessage.
        /// </summary>
        public JudgementCnt judgementCnt = new JudgementCnt();
        public Network.Packet.MonetaryBase resultGold = new Network.Packet.MonetaryBase();

        public int addGold;
        public int addFan;
        public int tier;
        public int exp;
        public int chainVictory;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((int)this.teamSide);
            writer.WritePackedUInt32((uint)this.playerSlot);
            writer.Write(this.judgementCnt);
            writer.Write(this.resultGold);

            // These five are also sent as packed unsigned ints, so a negative amount round-trips
            // through the uint cast but takes the widest packed form.
            writer.WritePackedUInt32((uint)this.addGold);
			writer.WritePackedUInt32((uint)this.addFan);
			writer.WritePackedUInt32((uint)this.tier);
			writer.WritePackedUInt32((uint)this.exp);
            writer.WritePackedUInt32((uint)this.chainVictory);
        }

        public override void Deserialize(NetworkReader reader)
        {
            this.teamSide = (TEAM)reader.ReadInt32();
            this.playerSlot = (int)reader.ReadPackedUInt32();
            this.judgementCnt = reader.ReadMessage<JudgementCnt>();
            this.resultGold = reader.ReadMessage<Network.Packet.MonetaryBase>();

            this.addGold = (int)reader.ReadPackedUInt32();
            this.addFan = (int)reader.ReadPackedUInt32();
            this.tier = (int)reader.ReadPackedUInt32();
            this.exp = (int)reader.ReadPackedUInt32();
            this.chainVictory = (int)reader.ReadPackedUInt32();
        }
    }

    [System.Serializable]
    public class ResultInfoJson
    {
        public List<GameUserResult> playerResultList = new List<GameUserResult>();
        public List<Network.Packet.UserPvpResultInfo> userPvpResultInfoList = new List<Network.Packet.UserPvpResultInfo>();
    }


    [System.Serializable]
    public class ReqServerGameLog : MessageBase
    {
        public string log;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(log);
        }
        public override void Deserialize(NetworkReader reader)
        {

            this.log = reader.ReadString();
        }

    }

}
