/*
 * Holds the serializable data shapes for player, character, equipment, social, shop, event, match
 * and ranking data, plus a few helpers that build or copy them. Most types are plain field
 * holders; the logic sits in the copy paths. CharacterInfo_Detail.BaseCopy expands a
 * CharacterInfo_Summary by looking up owned rackets, costumes and accessories in
 * GameInstance.instance.myInfo. CommonPlayerInfo.BaseCopy builds equipped characters from the
 * active deck through that same path, so the shared player lists must already be filled before
 * either copy runs. MonetaryBase is the one type with hand-written network serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region PVP

namespace Network.Packet
{
	/// <summary>
	/// Costume record whose stats can be zeroed and refilled by CharacterInfo_Detail.copy. The
	/// serializer fills the public fields directly, so a new field needs handling in copy as well.
	/// </summary>
	[Serializable]
	public class Costume
	{
		public string costume_id;
		public string char_id;
		public string name_code;
		public int level = 1;
		public int qty;
		public float atk;
		public float hp;
		public float chance;
		public float accuracy;
        public string cmd;

        public Costume() {}

		/// <summary>
		/// Splits cmd on ':' into a new list, so "a:b" gives ["a","b"] and an empty cmd gives a
		/// single empty entry. cmd must not be null, because Split is called on it directly.
		/// </summary>
		public List<string> getCmdList()
		{
			List<string> result = new List<string>();
			string[] arr = cmd.Split(':');
			for (int i = 0; i < arr.Length; i++)
			{
				result.Add(arr[i]);
			}
			return result;
		}
		
        /// <summary>
        /// Zeroes only the four combat stats and leaves ids, level and qty alone.
        /// CharacterInfo_Detail.copy calls this before adding up costume stats.
        /// </summary>
        public void InitStat()
        {
            atk = 0;
            hp = 0;
            chance = 0;
            accuracy = 0;
        }

		/// <summary>
		/// Copies every field from pCostume by value, so the two objects share only the immutable
		/// strings afterwards. pCostume must not be null.
		/// </summary>
		public void copy(Costume pCostume)
		{
			costume_id = pCostume.costume_id;
			char_id = pCostume.char_id;
			name_code = pCostume.name_code;
			level = pCostume.level;
			qty = pCostume.qty;
			atk = pCostume.atk;
			hp = pCostume.hp;
			chance = pCostume.chance;
			accuracy = pCostume.accuracy;
			cmd = pCostume.cmd;
		}

		#region 복장 생성자

		/// <summary>
		/// Sets only the two ids. level keeps its default of 1 and the stats and cmd stay zero or
		/// null.
		/// </summary>
		public static Costume Create(string charID, string costumeID)
		{
			return new Costume()
			{
				char_id = charID,
				costume_id = costumeID
			};
		}
		
		#endregion
	}

	[Serializable]
	public class Racket
	{
		/// <summary>
		/// A new Racket starts as this starter id with qty 1. Enemy characters in
		/// CharacterInfo_Detail.Create keep these defaults except for the id.
		/// </summary>
		public string racket_id = "racket_starter_01";
		public string name_code;
		public int level = 1;
		public int qty = 1;
		public float atk;
		public float hp;
		public float chance;
		public float accuracy;
        public string cmd;
        public bool is_starter;

        public Racket() {}

		/// <summary>
		/// Same ':' split as Costume.getCmdList, so cmd must be non-null here as well.
		/// </summary>
		public List<string> getCmdList()
		{
			List<string> result = new List<string>();
			string[] arr = cmd.Split(':');
			for (int i = 0; i < arr.Length; i++)
			{
				result.Add(arr[i]);
			}
			return result;
		}

		/// <summary>
		/// Copies all fields, including is_starter, from pRacket, which must not be null.
		/// </summary>
		public void copy(Racket pRacket)
		{
			racket_id = pRacket.racket_id;
			name_code = pRacket.name_code;
			level = pRacket.level;
			qty = pRacket.qty;
			atk = pRacket.atk;
			hp = pRacket.hp;
			chance = pRacket.chance;
			accuracy = pRacket.accuracy;
            cmd = pRacket.cmd;
            is_starter = pRacket.is_starter;

        }

        /// <summary>
        /// Builds a new RacketMaterial that carries only this racket's id and current qty. Later
        /// changes to the racket do not reach the material.
        /// </summary>
        public RacketMaterial castRacketMaterial()
        {
            return new RacketMaterial()
            {
                racket_id = racket_id,
                qty = qty
            }; 
        }
	}

	[Serializable]
	public class Accessary
	{
		public string acc_id;
		public string name_code;
		public int level;
		public int qty;
		public int slot;
		public float atk;
		public float hp;
		public float chance;
		public float accuracy;
        public string cmd;

        public Accessary() {}

		/// <summary>
		/// Same ':' split as the other equipment types, so cmd must be non-null.
		/// </summary>
		public List<string> getCmdList()
		{
			List<string> result = new List<string>();
			string[] arr = cmd.Split(':');
			for (int i = 0; i < arr.Length; i++)
			{
				result.Add(arr[i]);
			}
			return result;
		}

		/// <summary>
		/// Copies all fields, including slot. CharacterInfo_Detail.copy passes the result of a
		/// List.Find, so the accessory id must exist in the owned list.
		/// </summary>
		public void copy(Accessary pAcc)
		{
			acc_id = pAcc.acc_id;
			name_code = pAcc.name_code;
			level = pAcc.level;
			qty = pAcc.qty;
			slot = pAcc.slot;
			atk = pAcc.atk;
			hp = pAcc.hp;
			chance = pAcc.chance;
			accuracy = pAcc.accuracy;
			cmd = pAcc.cmd;
		}
	}

	[Serializable]
	public class Pet
	{
        /// <summary>
        /// Starts the string fields as empty rather than null, so reading them before the server
        /// fills them does not give null.
        /// </summary>
        public string pet_id = string.Empty;
        public string nick = string.Empty;
        public string name_code = string.Empty;
		public int level;
        public int grade;
        public int qty;
        public int love;
		public bool isuse;
	}

	[Serializable]
	public class CharacterInfo_Base
	{
		public string char_id;
		public string name_code;
		public int level;
		public int qty;
		public int slot;
		public float atk;
		public float hp;
		public float chance;
		public float accuracy;

        public CharacterInfo_Base() {}

		/// <summary>
		/// Copies the nine shared character fields. Overrides run this first and then add their own
		/// data.
		/// </summary>
		public virtual void BaseCopy(CharacterInfo_Base b)
		{
			this.char_id = b.char_id;
			this.name_code = b.name_code;
			this.level = b.level;
			this.qty = b.qty;
			this.slot = b.slot;
			this.atk = b.atk;
			this.hp = b.hp;
			this.chance = b.chance;
			this.accuracy = b.accuracy;
		}
	}

	[Serializable]
	public class CharacterInfo_Detail : CharacterInfo_Base
	{
		
		/// <summary>
		/// Every equipment and skill slot starts as a default instance. That lets Create and copy
		/// write into them without null checks, and a slot that is never filled keeps default
		/// values.
		/// </summary>
		public Racket racket = new Racket();
		public Costume head_costume = new Costume();
		public Costume body_costume = new Costume();
		public Accessary acc_01 = new Accessary();
		public Accessary acc_02 = new Accessary();
        public Skill sb_skill = new Skill();
        public Skill sf_skill = new Skill();
        public Skill nb_skill_01 = new Skill();
        public Skill nb_skill_02 = new Skill();
        public Skill nf_skill_01 = new Skill();
        public Skill nf_skill_02 = new Skill();

        /// <summary>
        /// Builds a character from enemy table data without using the player's inventory. The level
        /// is fixed at 1 and the slot at 0. The stats go on the character itself, while the costume
        /// and racket objects carry only ids.
        /// </summary>
        public static CharacterInfo_Detail Create(Data_EnemyInfo enemyInfo)
        {
            var charInfo = new CharacterInfo_Detail();

            charInfo.char_id = enemyInfo.char_id;
            charInfo.level = 1;
            charInfo.slot = 0;

            //head_costume
            charInfo.head_costume = Costume.Create(enemyInfo.char_id, enemyInfo.head_costume_id);

            //body_costume
            charInfo.body_costume = Costume.Create(enemyInfo.char_id, enemyInfo.body_costume_id);
            // Only the body costume gets the enemy cmd string; the head costume's cmd stays null.
            charInfo.body_costume.cmd = enemyInfo.cmd;

            //racket
            charInfo.racket.racket_id = enemyInfo.racket_id;

            //stat
            charInfo.atk = enemyInfo.attack;
            charInfo.hp = enemyInfo.hp;
            charInfo.chance = enemyInfo.chance;
            charInfo.accuracy = enemyInfo.accuracy;

            //Skill
            var lv = new List<int>() { enemyInfo.sf_lv, enemyInfo.nf1_lv, enemyInfo.nf2_lv, enemyInfo.sb_lv, enemyInfo.nb1_lv, enemyInfo.nb2_lv };

            // Each non-empty skill id is split on '_', with part 1 used as the skill id and part 2
            // as the animation number. For example "a_b_2" gives skill id "b" and animation 2, and
            // ids with fewer than three parts would fail at the [2] index.
            var sf = GetEnemySkillInfo(enemyInfo.sf_id);
            var nf1 = GetEnemySkillInfo(enemyInfo.nf1_id);
            var nf2 = GetEnemySkillInfo(enemyInfo.nf2_id);

            var sb = GetEnemySkillInfo(enemyInfo.sb_id);
            var nb1 = GetEnemySkillInfo(enemyInfo.nb1_id);
            var nb2 = GetEnemySkillInfo(enemyInfo.nb2_id);

            // An empty animation part falls back to 1, which matches Skill's default ani_num. A
            // non-numeric part makes Convert.ToInt32 throw.
            var ani = new List<int>() { System.String.IsNullOrEmpty(sf[2]) ? 1 : Convert.ToInt32(sf[2]),
                                        System.String.IsNullOrEmpty(nf1[2]) ? 1 : Convert.ToInt32(nf1[2]),
                                        System.String.IsNullOrEmpty(nf2[2]) ? 1 : Convert.ToInt32(nf2[2]),

                                        System.String.IsNullOrEmpty(sb[2]) ? 1 : Convert.ToInt32(sb[2]),
                                        System.String.IsNullOrEmpty(nb1[2]) ? 1 : Convert.ToInt32(nb1[2]),
                                        System.String.IsNullOrEmpty(nb2[2]) ? 1 : Convert.ToInt32(nb2[2]) };

            var ids = new List<string>() { sf[1], nf1[1], nf2[1], sb[1], nb1[1], nb2[1] };
            var skills = new List<Skill>() { charInfo.sf_skill, charInfo.nf_skill_01, charInfo.nf_skill_02, charInfo.sb_skill, charInfo.nb_skill_01, charInfo.nb_skill_02 };
            // Writes into the existing Skill objects taken from charInfo, so the skills list and
            // charInfo refer to the same instances.
            for (int i = 0; i < 6; ++i)
            {
                SkillSetting(skills[i], ids[i], lv[i], ani[i], SkillEntry.SkillType2Category((SKILL_TYPE)i));
            }
            
            return charInfo;
        }

        /// <summary>
        /// An empty or null id becomes three empty strings so callers can index [1] and [2]. The
        /// result is then skill id "" and animation 1.
        /// </summary>
        static string[] GetEnemySkillInfo(string id)
        {
            return System.String.IsNullOrEmpty(id) ? new[] { string.Empty, string.Empty, string.Empty } : id.Split('_');
        }

        static void SkillSetting(Skill skill, string skillId, int level, int animNum, string ctg)
        {
            skill.skill_id = skillId;
            skill.level = level;
            skill.ani_num = animNum;
            skill.ctg = ctg;
        }

		/// <summary>
		/// Copies the base fields first. Equipment and skills are expanded only when the source
		/// really is a CharacterInfo_Summary; any other subtype gets just the base fields.
		/// </summary>
		public override void BaseCopy(CharacterInfo_Base b)
		{	
            base.BaseCopy(b);

			var c = b as CharacterInfo_Summary;
			if (c != null) 
			{
				copy (c);
			}
		}
        /// <summary>
        /// Resolves the summary's equipped ids against GameInstance.instance.myInfo instead of the
        /// summary itself. Each racket and costume id must be present there, or Find returns null
        /// and copy fails.
        /// </summary>
        public void copy(CharacterInfo_Summary pChar_summary)
		{
            racket.copy(GameInstance.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(pChar_summary.racket_id)));
            head_costume.copy(GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(pChar_summary.head_costume_id)));
            body_costume.copy(GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(pChar_summary.body_costume_id)));

            // Clears the copied costume stats so the loop below can rebuild them as totals.
            head_costume.InitStat();
            body_costume.InitStat();

            // Adds the stats of every owned costume of this character, not only the two equipped
            // ones, into body_costume. For example, three owned costumes with atk 5, 3 and 2 give
            // body_costume.atk 10, while head_costume stays at zero.
            var my_costume_list = GameInstance.instance.myInfo.my_costumes.FindAll(x => x.char_id.Equals(pChar_summary.char_id));
            if (my_costume_list != null) 
            {
                foreach (var v in my_costume_list) 
                {
                    body_costume.atk += v.atk;
                    body_costume.chance +=  v.chance;
                    body_costume.accuracy += v.accuracy;
                    body_costume.hp += v.hp;
                }
            }

			//acc
            if (pChar_summary.acc_id_01 != null && pChar_summary.acc_id_01.Length > 0)
            {
                acc_01.copy(GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(pChar_summary.acc_id_01)));
            }
            if (pChar_summary.acc_id_02 != null && pChar_summary.acc_id_02.Length > 0) 
            {
                acc_02.copy(GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(pChar_summary.acc_id_02)));
            }

            //skill
            var sb_skill_split = pChar_summary.sb_skill_slot.Split('_');
            var sf_skill_split = pChar_summary.sf_skill_slot.Split('_');
            var nb_skill1_split = pChar_summary.nb_skill_slot_01.Split('_');
            var nf_skill1_split = pChar_summary.nf_skill_slot_01.Split('_');

            sb_skill.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(sb_skill_split[1]) && x.ani_num == int.Parse(sb_skill_split[2])));
            sf_skill.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(sf_skill_split[1]) && x.ani_num == int.Parse(sf_skill_split[2])));
            nb_skill_01.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(nb_skill1_split[1]) && x.ani_num == int.Parse(nb_skill1_split[2])));
            nf_skill_01.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(nf_skill1_split[1]) && x.ani_num == int.Parse(nf_skill1_split[2])));

            // The second back and front slots are parsed only when they are neither "lock" nor
            // empty. Equals runs first, so the field must not be null, which its "lock" default
            // covers.
            if (!pChar_summary.nb_skill_slot_02.Equals("lock") && !string.IsNullOrEmpty(pChar_summary.nb_skill_slot_02))
            {
                var nb_skill2_split = pChar_summary.nb_skill_slot_02.Split('_');
                nb_skill_02.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(nb_skill2_split[1]) && x.ani_num == int.Parse(nb_skill2_split[2])));
            }

            if (!pChar_summary.nf_skill_slot_02.Equals("lock") && !string.IsNullOrEmpty(pChar_summary.nf_skill_slot_02)) 
            {
                var nf_skill2_split = pChar_summary.nf_skill_slot_02.Split('_');
                nf_skill_02.copy(pChar_summary.skill_list.Find(x => x.skill_id.Equals(nf_skill2_split[1]) && x.ani_num == int.Parse(nf_skill2_split[2])));
            }
		}
	}

	/// <summary>
	/// Player-owned character record that stores equipment and skills as ids and slot strings;
	/// CharacterInfo_Detail.copy expands it into full objects.
	/// </summary>
	[Serializable]
	public class CharacterInfo_Summary : CharacterInfo_Base
	{
		//장착 아이템
		public string racket_id = string.Empty;
		public string head_costume_id = string.Empty;
		public string body_costume_id = string.Empty;
		public string acc_id_01 = string.Empty;
		public string acc_id_02 = string.Empty;
		//스킬 - 현재 장착위치
		public string sb_skill_slot;
		public string sf_skill_slot;
		public string nb_skill_slot_01;
		public string nb_skill_slot_02 = "lock";
		public string nf_skill_slot_01;
		public string nf_skill_slot_02 = "lock";
		/// <summary>
		/// The pool the slot strings are matched against, by skill_id and ani_num.
		/// </summary>
		public List<Skill> skill_list = new List<Skill>();

        /// <summary>
        /// Creates a level-1 character in slot 1 and picks the first costume table row for the
        /// "head" part and for the "body" part. Each part needs at least one row for this
        /// character, or the [0] index fails.
        /// </summary>
        public static CharacterInfo_Summary Creat(string charID)
        {
            var a = new CharacterInfo_Summary();
            a.char_id = charID;
            a.level = 1;
            a.slot = 1;
            a.head_costume_id = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.char_id.Equals(charID) && x.costume_parts.Equals("head"))[0].costume_id;
            a.body_costume_id = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.char_id.Equals(charID) && x.costume_parts.Equals("body"))[0].costume_id;
            return a;
        }
	}

	[Serializable]
	public class Skill
	{
		public string skill_id = string.Empty;
		public string ctg = string.Empty;
		public int level = 1;
		public int ani_num = 1;
		public string skill_full_id = string.Empty;

        /// <summary>
        /// Copies all five fields by value from pSkill, which must not be null.
        /// </summary>
        public void copy(Skill pSkill)
		{
			skill_id = pSkill.skill_id;
			ctg = pSkill.ctg;
			level = pSkill.level;
			ani_num = pSkill.ani_num;
			skill_full_id = pSkill.skill_full_id;
		}
	}

	/// <summary>
	/// The only type here with its own wire format; Serialize and Deserialize must keep the same
	/// field order.
	/// </summary>
	[Serializable]
	public class MonetaryBase : UnityEngine.Networking.MessageBase
	{
		public string ctg = string.Empty;
		public int amount;
		public int buy_amount;

		/// <summary>
		/// Writes ctg, amount and buy_amount in that order, with the two ints as packed unsigned
		/// values so small numbers take fewer bytes.
		/// </summary>
		public override void Serialize(UnityEngine.Networking.NetworkWriter writer)
		{
			writer.Write(ctg);
			// The int-to-uint cast is unchecked, so a negative value such as -1 is sent as
			// 4294967295 and Deserialize's cast turns it back into -1.
			writer.WritePackedUInt32((uint)amount);
			writer.WritePackedUInt32((uint)buy_amount);
		}

		/// <summary>
		/// Reads the fields in exactly the order Serialize wrote them; reordering either side would
		/// mix up ctg and the amounts.
		/// </summary>
		public override void Deserialize(UnityEngine.Networking.NetworkReader reader)
		{
			ctg = reader.ReadString();
			amount = (int)reader.ReadPackedUInt32();
			buy_amount = (int)reader.ReadPackedUInt32();
		}
	}

	[Serializable]
	public class ItemCategory
	{
		public string ctg = string.Empty;
		public string parts = string.Empty;
        public string item_id = string.Empty;
		public int reward_qty;
		public int result_qty;
	}

	[Serializable]
	public class Consumable
	{
		public string consumable_id = string.Empty;
		public string parts = string.Empty;
		public int qty;
		public string name_code = string.Empty;
		public string cmd = string.Empty;
	}

	[Serializable]
	public class ActivateBuff
	{
		public string ctg = string.Empty;
		public string buff_id = string.Empty;
		/// <summary>
		/// A numeric end time for the buff; PlayerInfoBase.BaseCopy copies it as it stands.
		/// </summary>
		public long end_time;
	}

	[Serializable]
	public class Mission
	{
		public string mission_id = string.Empty;
		public string mission_ctg = string.Empty;
		public long cur_cond_count;
		public int cur_complete_count;
		public int cur_reward_count;
	}
	
	/// <summary>
	/// A deck entry pairing a character id with its slot; Clone gives an independent copy.
	/// </summary>
	[Serializable]
    public class DeckChar : ICloneable
    {
        public string char_id = string.Empty;
        public int slot;

        public DeckChar()
        {

        }

        /// <summary>
        /// Copy constructor used by Clone; both fields are value or immutable types, so the copy
        /// shares nothing mutable.
        /// </summary>
        public DeckChar(DeckChar temp)
        {
            this.char_id = temp.char_id;
            this.slot = temp.slot;
        }

        #region ICloneable Members

        public DeckChar Clone()
        {
            return new DeckChar(this);
        }

        /// <summary>
        /// The explicit interface method returns the typed Clone, so the two Clone methods always
        /// agree.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }

	/// <summary>
	/// A numbered deck. CommonPlayerInfo.copy selects the deck whose deck_num equals the player's
	/// deck_num.
	/// </summary>
	[Serializable]
    public class Deck : ICloneable
    {
        public int deck_num;
        public List<DeckChar> deck_characters = new List<DeckChar>();

        public Deck()
        {

        }

        /// <summary>
        /// Deep-copies the character list by cloning each DeckChar, so editing the copy's entries
        /// leaves temp unchanged. temp.deck_characters must not be null.
        /// </summary>
        public Deck(Deck temp)
        {
            this.deck_num = temp.deck_num;
            this.deck_characters = temp.deck_characters.Select(x => x.Clone()).ToList();
        }

        #region ICloneable Members

        public Deck Clone()
        {
            return new Deck(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }

	[Serializable]
	public class ProfileStats
	{
		public long pvp_win;
		public int pvp_perfect_win;
		public int fan_max;
		public int chain_victory_max;
	}

	[Serializable]
	public class RacketMaterial
	{
		public string racket_id = string.Empty;
		public int qty;
	}
}

#endregion

#region 소셜

#region 클럽

namespace Network.Packet
{
    [Serializable]
    public class ClubInfo_Summary
    {
        public string club_icon_id;
        public string club_nick;
		public int level;

        /// <summary>
        /// Resets to empty strings at level 1, unlike ClubInfo.Init, which resets level to 0.
        /// </summary>
        public void Init()
        {
            club_icon_id = string.Empty;
            club_nick = string.Empty;
            level = 1;
        }

        /// <summary>
        /// Returns a new instance with the same three values. PlayerInfoBase.BaseCopy relies on
        /// this so the two players do not share one summary.
        /// </summary>
        public ClubInfo_Summary copy()
        {
            return new ClubInfo_Summary()
            {
                club_icon_id = this.club_icon_id,
                club_nick = this.club_nick,
                level = this.level
            };
        }
    }

    [Serializable]
    public class ClubInfo : ICloneable
    {
        public string club_tag;
        public string club_icon_id;
        public string club_nick;
        public string master_nick;
        public string join_type;
        public int level;
        public int cur_member;
        public int max_member;
        public int exp;
        public string memo;
        public string notify_memo;
        public string notify_dt;

        public ClubInfo() {}

        /// <summary>
        /// Copies every field one by one; a field added later must also be added here and in Init,
        /// or clones and resets will skip it.
        /// </summary>
        public ClubInfo(ClubInfo temp)
        {
            club_tag = temp.club_tag;
            club_icon_id = temp.club_icon_id;
            club_nick = temp.club_nick;
            master_nick = temp.master_nick;
            join_type = temp.join_type;
            level = temp.level;
            cur_member = temp.cur_member;
            max_member = temp.max_member;
            exp = temp.exp;
            memo = temp.memo;
            notify_memo = temp.notify_memo;
            notify_dt = temp.notify_dt;
        }

        /// <summary>
        /// Replaces nulls with empty strings and zeroes all counters, including level.
        /// </summary>
        public void Init()
        {
            club_tag = string.Empty;
            club_icon_id = string.Empty;
            club_nick = string.Empty;
            master_nick = string.Empty;
            join_type = string.Empty;
            level = 0;
            cur_member = 0;
            max_member = 0;
            exp = 0;
            memo = string.Empty;
            notify_memo = string.Empty;
            notify_dt = string.Empty;
        }

        #region ICloneable Members

        public ClubInfo Clone()
        {
            return new ClubInfo(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }

	[Serializable]
	public class SearchClubInfo : ClubInfo
	{
        public bool clubReq;
	}

    [Serializable]
    public class ClubUserBase
    {
        public long user_seq;
        public string nickname;
        public int tier;
        public int fan;
    }

    [Serializable]
    public class ClubUserInfo : ClubUserBase
    {
        public string club_grade;
        public bool live;
        public long alive_dt;
    }

    [Serializable]
    public class ClubJoinReqInfo : ClubUserBase
    {
        
    }
}

#endregion

#region 친구

namespace Network.Packet
{
    [Serializable]
    public class FriendInfo
    {
        public long user_seq;
        public string nickname;
        public int tier;
        public int fan;
        public bool live;
        public long alive_dt;
    }

    [Serializable]
    public class SearchFriendInfo : FriendInfo
    {
        public bool friendReq;
    }
}

#endregion

#region 온라인

namespace Network.Packet
{
    [Serializable]
    public class MySocialInfo
    {
        /// <summary>
        /// club_state starts at -1 before any value arrives.
        /// </summary>
        public int club_state = -1;
        public bool possible_club_attend = false;
        public ClubInfo my_club = new ClubInfo();
        public List<ClubUserInfo> my_club_users = new List<ClubUserInfo>();
        public List<ClubJoinReqInfo> join_req_users = new List<ClubJoinReqInfo>();
        public List<FriendInfo> my_friends = new List<FriendInfo>();
        public List<FriendInfo> res_friends = new List<FriendInfo>();
        public List<ChatData> chat_data = new List<ChatData>();
    }
}

#endregion

#region 채팅

namespace Network.Packet
{
	[Serializable]
    public class RefreshData
    {
        public string ctg;
        public string sub_ctg;
        public string content1;
        public string content2;
    }

    [Serializable]
    public class ChatData
    {
        public long chat_seq;
        public string ctg;
        public string content;
    }

    /// <summary>
    /// The only type in the chat group without [Serializable].
    /// </summary>
    public class NormalChat
    {
        public long user_seq;
        public string nickname;
        public string content;
        public long reg_dt;
    }
}

#endregion

#region 유저살피기

namespace Network.Packet
{
    [Serializable]
    public class UserProfileInfo : CommonPlayerInfo
    {
        public string club_user_grade;
        public ProfileStats profile_stats = new ProfileStats();
    }
}

#endregion

#endregion

#region 플레이어 정보

namespace Network.Packet
{
	[Serializable]
	public class PlayerInfoBase
	{
		public long user_seq = 0;
		public string nick = string.Empty;
		public int level;
		public int exp;
		public string country;
		public string profile_frame_id = string.Empty;
        public ClubInfo_Summary club_summary = new ClubInfo_Summary();
        public List<ActivateBuff> activate_buffs = new List<ActivateBuff>();

        public PlayerInfoBase() {}

        /// <summary>
        /// Copies the identity fields, rebuilds the buff list and replaces club_summary.
        /// profile_frame_id is not copied and keeps its current value.
        /// </summary>
        public virtual void BaseCopy(PlayerInfoBase b)
		{
			this.user_seq = b.user_seq;
			this.nick = b.nick;
			this.level = b.level;
			this.exp = b.exp;
			this.country = b.country;

            // Clears the list and then copies each buff into a new ActivateBuff, so neither
            // player's list shares objects with the other. A null source list leaves this list
            // empty.
            this.activate_buffs.Clear();
            if (b.activate_buffs != null)
            {
                foreach (ActivateBuff buff in b.activate_buffs)
                {
                    var a = new ActivateBuff();
                    a.ctg = buff.ctg;
                    a.buff_id = buff.buff_id;
                    a.end_time = buff.end_time;
                    this.activate_buffs.Add(a);
                }
            }

            // Replaces the summary with a fresh copy; b.club_summary must not be null.
            this.club_summary = b.club_summary.copy();
        }
	}

	[Serializable]
	public class MyPlayerInfo : PlayerInfoBase
	{
		public string account_id = string.Empty;
        public string uuid = string.Empty;
        public string account_type = string.Empty;
        public string tutorial;
		public bool review = false;
        public int change_nick = 0;
        public int deck_num;

        //재화
        public List<MonetaryBase> my_monetarys = new List<MonetaryBase> ();

		public List<CharacterInfo_Summary> my_characters = new List<CharacterInfo_Summary>();

        //장비
		public List<Racket> my_rackets = new List<Racket>();
		public List<Accessary> my_accessarys = new List<Accessary>();
		public List<Costume> my_costumes = new List<Costume>();
        public List<Pet> my_pets = new List<Pet>();
        

        public List<Consumable> my_consumables = new List<Consumable>();

        //미션
		public List<Mission> my_missions = new List<Mission>();
        public List<string> my_daily_mission_complete_rewards = new List<string>();
        public List<string> my_main_mission_complete_rewards = new List<string>();

        //덱
        public List<Deck> my_decks = new List<Deck>();

        //리그
        public long league_rank;
        
		public ProfileStats my_profile_stats = new ProfileStats();

        /// <summary>
        /// Adds nothing beyond the base copy, so the inventory lists, decks and missions are not
        /// copied by BaseCopy.
        /// </summary>
        public override void BaseCopy(PlayerInfoBase b)
		{
			base.BaseCopy(b);
		}
	}

	[Serializable]
	public class CommonPlayerInfo : PlayerInfoBase
	{
		public List<CharacterInfo_Detail> equip_characters = new List<CharacterInfo_Detail>();
		public Pet equip_pet = new Pet();
		public int chain_victory = 0;
		public Data_Offense_levelInfo offenseInfo = new Data_Offense_levelInfo();
        public Data_Defense_levelInfo defenseInfo = new Data_Defense_levelInfo();

        /// <summary>
        /// Copies the base fields; when the source is a MyPlayerInfo it also rebuilds the equipped
        /// characters and pet through copy.
        /// </summary>
        public override void BaseCopy(PlayerInfoBase b)
		{
			base.BaseCopy(b);
			var c = b as MyPlayerInfo;
			if (c != null) 
			{
				copy (c);
			}
		}

        /// <summary>
        /// Rebuilds equip_characters from the deck whose deck_num matches p.deck_num; such a deck
        /// must exist. Each deck entry is looked up in GameInstance.instance.myInfo.my_characters
        /// rather than in p, then expanded into a CharacterInfo_Detail through
        /// CharacterInfo_Detail.BaseCopy.
        /// </summary>
        public void copy(MyPlayerInfo p)
        {
            equip_characters.Clear();
            var deck = p.my_decks.Find(x => x.deck_num == p.deck_num);
            deck.deck_characters.ForEach(c =>
                {
                    var chInfo = GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(c.char_id));
                    // Writes the deck slot onto the shared summary object itself, so the stored
                    // character in myInfo also gets this slot before the detail copy reads it.
                    chInfo.slot = c.slot;

                    var newChInfo = new CharacterInfo_Detail();
                    newChInfo.BaseCopy(chInfo);

                    equip_characters.Add(newChInfo);
                });

            // Takes the first pet flagged as in use, or null when there is none, which replaces
            // the default Pet instance.
            equip_pet = p.my_pets.Find(x => x.isuse == true);
        }

    }

}

#endregion

#region 상점

namespace Network.Packet
{
	[Serializable]
	public class ProductBase
	{
		public string shop_id;
		public string ctg;
		public string parts;
		public string currency;
		public int price;
		/// <summary>
		/// Sale and counter fields start at zero or false, so a product with none of them set is
		/// shown as a plain item.
		/// </summary>
		public float sale_discount = 0f;
		public bool sale_new = false;
		public bool sale_hot = false;
		public int qty = 0;
		public int buy_count = 0;
		public int sell_count = 0;
		public string iap_id;
		public string app_market;
		public long cur_dt = 0;
		public long to_dt = 0;
	}

	[Serializable]
	public class PackageProduct : ProductBase
	{
		/// <summary>
		/// Items granted by the package, each carrying its category, parts, id and quantities.
		/// </summary>
		public List<ItemCategory> item_list = new List<ItemCategory>();
	}

	[Serializable]
    public class TodayProduct : ProductBase
    {
        public string item_id = string.Empty;
    }
}

#endregion

#region 샵

namespace Network.Packet
{
	[Serializable]
	public class ShopDataInfo
	{
		/// <summary>
		/// limited_product is a single package, while the other product groups are lists that start
		/// out empty.
		/// </summary>
		public PackageProduct limited_product = new PackageProduct ();
        public List<TodayProduct> today_product_list = new List<TodayProduct>();
        public List<ProductBase> randombox_product_list = new List<ProductBase>();
		public List<ProductBase> gold_product_list = new List<ProductBase> ();
		public List<ProductBase> cash_product_list = new List<ProductBase> ();
		public List<PackageProduct> package_product_list = new List<PackageProduct> ();
	}
}

#endregion

#region 레이브이벤트

namespace Network.Packet
{
	[Serializable]
	public class LiveEvent
	{
		/// <summary>
		/// Free and cash counters are kept apart, each with its own limit; fr_dt and to_dt bound
		/// the event as numeric times.
		/// </summary>
		public string live_id;
		public int cur_free_success_count = 0;
		public int max_free_ticket_count = 0;
		public int cur_cash_success_count = 0;
		public int buy_cash_ticket_count = 0;
		public int max_cash_ticket_count = 0;
		public long fr_dt = 0;
		public long to_dt = 0;
	}

	[Serializable]
	public class LiveEventDataInfo
	{
		public List<LiveEvent> live_event_list = new List<LiveEvent> ();
	}
}

#endregion

#region 매치

namespace Network.Packet
{
    /// <summary>
    /// Receive counts per judgement level, each paired with a defended count.
    /// </summary>
    [Serializable]
    public class DefenseJudgementCnt
    {
        public int bad_receive_cnt;
        public int bad_receive_defense_cnt;
        public int good_receive_cnt;
        public int good_receive_defense_cnt;
        public int great_receive_cnt;
        public int great_receive_defense_cnt;
        public int perfect_receive_cnt;
        public int perfect_receive_defense_cnt;
    }

    [Serializable]
    public class DefenseCnt
    {
        public int receive_cnt;
        public int receive_defense_cnt;
    }

    [Serializable]
    public class OffenseJudgementCnt
    {
        public int all_attack_cnt;
        public int perfect_attack_cnt;
        public int great_attack_cnt;
        public int good_attack_cnt;
        public int bad_attack_cnt;
    }

    /// <summary>
    /// Groups defense counts by stroke kind. Serve, power rally and leader skill entries keep only
    /// totals, while the other three kinds are split by judgement level.
    /// </summary>
    [Serializable]
    public class DefenseStrokeCnt
    {
        public DefenseCnt normal_serve = new DefenseCnt();
        public DefenseCnt serve_skill = new DefenseCnt();
        public DefenseJudgementCnt normal_ball = new DefenseJudgementCnt();
        public DefenseJudgementCnt normal_skill = new DefenseJudgementCnt();
        public DefenseJudgementCnt chance = new DefenseJudgementCnt();
        public DefenseCnt power_rally = new DefenseCnt();
        public DefenseCnt leader_skill = new DefenseCnt();
    }

    /// <summary>
    /// Offense totals plus a judgement breakdown for four stroke kinds; sum_ball_speed is a running
    /// total rather than an average.
    /// </summary>
    [Serializable]
    public class OffenseStrokeCnt
    {
        public int all_cnt;
        public int all_serve_cnt;
        public int serve_skill_cnt;
        public int backhand_serve_skill_cnt;
        public int first_backhand_normal_skill_cnt;
        public int first_forehand_normal_skill_cnt;
        public int leader_skill_cnt;
        public int direction_center_cnt;
        public float sum_ball_speed;

        public OffenseJudgementCnt normal_ball = new OffenseJudgementCnt();
        public OffenseJudgementCnt normal_skill = new OffenseJudgementCnt();
        public OffenseJudgementCnt chance = new OffenseJudgementCnt();
        public OffenseJudgementCnt power_rally = new OffenseJudgementCnt();
    }

    /// <summary>
    /// One team's side of a PVP match: the player's info, judgement and stroke counts, and the fan
    /// and gold gained.
    /// </summary>
    [Serializable]
    public class UserPvpInfo
    {
        public int team;
        public CommonPlayerInfo playerInfo = new CommonPlayerInfo();
        public Network.Protocols.JudgementCnt judgementCnt = new Network.Protocols.JudgementCnt();
        public DefenseStrokeCnt defenseStrokeCnt = new DefenseStrokeCnt();
        public OffenseStrokeCnt offenseStrokeCnt = new OffenseStrokeCnt();
		public int add_fan;
		public int add_gold;
	}

    /// <summary>
    /// Changes to currencies and missions for one user after a PVP match, keyed by user_seq.
    /// </summary>
    [Serializable]
    public class UserPvpResultInfo
    {
        public long user_seq;
        public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
        public List<Mission> change_mission_info = new List<Mission>();
        public List<string> complete_mission = new List<string>();
    }

    /// <summary>
    /// Same layout as UserPvpInfo but without the fan and gold gains, which are in
    /// UserLeagueResultInfo.
    /// </summary>
    [Serializable]
	public class UserLeagueInfo
	{
		public int team;
		public CommonPlayerInfo playerInfo = new CommonPlayerInfo ();
		public Network.Protocols.JudgementCnt judgementCnt = new Network.Protocols.JudgementCnt ();
		public DefenseStrokeCnt defenseStrokeCnt = new DefenseStrokeCnt ();
		public OffenseStrokeCnt offenseStrokeCnt = new OffenseStrokeCnt ();
	}

    /// <summary>
    /// League outcome for a user: the resulting tier and fan, the fan and gold added, and the chain
    /// victory count.
    /// </summary>
    [Serializable]
	public class UserLeagueResultInfo
	{
		public int tier;
		public int fan;
        public int addFan;
        public int addGold;
        public int chain_victory;
	}
}

#endregion

#region 랭킹

namespace Network.Packet
{
	/// <summary>
	/// One ranking row; nick and country start as empty strings so a row is never shown with null
	/// text.
	/// </summary>
	[Serializable]
	public class UserRankInfo
	{
		public int rank;
		public long user_seq;
		public string nick = string.Empty;
		public string country = string.Empty;
		public int tier;
		public int fan;
		public float stat;
		public long last_play_time;
	}
}

#endregion
