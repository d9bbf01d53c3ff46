/*
 * Holds per-player match state and a few client-side helpers. PlayerBase keeps the active
 * character slot, the shared CommonPlayerInfo, team links and the defense, offense and judgement
 * counters that the addXxxCnt methods fill in as balls are played. Its virtual combat hooks return
 * zero or do nothing, and ServerPlayer overrides several of them to forward to the ServerCharacter
 * whose slot equals activeCharIdx. Because of that, BuildCharacters and SetActiveCharIdx must run
 * before any forwarded call. PlayerOption reads the system language and a stored uuid,
 * SettingResources loads sprites once and maps grades 1 to 5 onto UI images, and the remaining
 * classes only carry data.
 */
using System;
using System.Collections.Generic;
using Network.Packet;
using Network.Protocols;

public class PlayerBase
{
	public PlayerBase()
	{
	}

	/// <summary>
	/// Holds a slot value, not a list position: every lookup compares it with
	/// CharacterInfo_Detail.slot or ServerCharacter.slot, so the value must match a slot that is
	/// actually equipped.
	/// </summary>
	public int activeCharIdx { get; private set; }

	public void SetActiveCharIdx( int charIdx )
	{
		this.activeCharIdx = charIdx;
	}

	public CharacterInfo_Detail GetActiveCharInfo()
	{
		// List.Find returns the first entry whose slot matches, or null, so both return paths give
		// exactly the result of Find; with duplicate slots the earlier entry wins.
		CharacterInfo_Detail characterInfo_Detail = this.playerInfo.equip_characters.Find(x => x.slot == this.activeCharIdx);
		if (characterInfo_Detail != null)
		{
			return characterInfo_Detail;
		}

		return null;
	}

	/// <summary>
	/// The virtual members below return 0, PAPER or an empty string, or do nothing; only the ones
	/// ServerPlayer overrides do real work through its active character.
	/// </summary>
	public virtual void CleanUP()
	{
	}

	public virtual float CalculatedChance( JUDGEMENT judge )
	{
		return 0.0f;
	}

	public virtual float CalculatedAttack( JUDGEMENT judge )
	{
		return 0.0f;
	}

	public virtual float CalculatedDamage( float pDamage, SYNASTRY enemySynastry )
	{
		return 0.0f;
	}

	public virtual SYNASTRY GetSynastry()
	{
		// PAPER is the same fallback that CalcSynastry uses when a character's element is missing
		// or unrecognised.
		return SYNASTRY.PAPER;
	}

	public virtual void ApplyNormalDamage( JUDGEMENT judge )
	{
	}

	public virtual void ApplyLeaderDamage()
	{
	}

	public virtual void ApplyDamage( float pDamage, SYNASTRY enemySynastry )
	{
	}

	public virtual void CheckBuffCondition( bool ScoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint )
	{
	}

	public virtual void ScoreResultCompleteInit()
	{
	}

	public virtual float GetActiveCharHealth()
	{
		return 0.0f;
	}

	//Accuracy Check( Judge Find Using )
	public virtual float GetAccuracy()
	{
		return 0.0f;
	}

	//HP 가 0 이하 일 때 다른 PLAYER 를 찾기 위함.
	public virtual string AutoSwitchPlayerId()
	{
		return string.Empty;
	}

	public virtual void AddBenchPlayerHealth()
	{
	}

	public int slot;
	public PetInfo _petInfo;

	// My Info
	public CommonPlayerInfo playerInfo = new CommonPlayerInfo();
	public TEAM teamSide;
	public PLAYER_DECISION_STATE playerDecision;
	/// <summary>
	/// addAttackCnt reads ownTeam.balldirection_now on every call, so this must be assigned before
	/// attacks are counted.
	/// </summary>
	public Team ownTeam;
	public string playerName;
	public bool isInitialize;

	//Judgement COUNT
	public int greatCount;
	public bool isGreatApply;

	public int badCount;
	public bool isBadApply;

	//Judgement COUNT
	public JudgementCnt judgementCnt = new JudgementCnt();
	/// <summary>
	/// receive_cnt fields are raised by addDefenseCnt, and receive_defense_cnt fields are raised
	/// later by addAttackCnt when this player returns that ball.
	/// </summary>
	public DefenseStrokeCnt defenseCnt = new DefenseStrokeCnt();
	public OffenseStrokeCnt offenseCnt = new OffenseStrokeCnt();

	public void SetPetInfo(PetInfo info)
	{
		_petInfo = info;
	}

#region Check Point
	//CLIENT User Stats Count;
	public void addDefenseCnt( JUDGEMENT judge, ATTACK_PATTERN attackPattern, int isSkillIndex)
	{
		if (attackPattern == ATTACK_PATTERN.SERVE)//EXCEPT
		{
			if (isSkillIndex >= 0)//Serve ServeSkill
			{
				this.defenseCnt.serve_skill.receive_cnt++;
			}
			else//Serve Normal
			{
				this.defenseCnt.normal_serve.receive_cnt++;
			}
		}
		else if( attackPattern == ATTACK_PATTERN.RALLY )
		{
			this.defenseCnt.power_rally.receive_cnt++;
		}
		else if (attackPattern == ATTACK_PATTERN.LEADER_SKILL_FIRST || attackPattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
		{
			this.defenseCnt.leader_skill.receive_cnt++;
		}
		else if (attackPattern == ATTACK_PATTERN.CHANCE_FIRST || attackPattern == ATTACK_PATTERN.CHANCE_THIRD)
		{
			if (judge == JUDGEMENT.BAD)
			{
				this.defenseCnt.chance.bad_receive_cnt++;
			}
			else if (judge == JUDGEMENT.GOOD)
			{
				this.defenseCnt.chance.good_receive_cnt++;
			}
			else if (judge == JUDGEMENT.GREAT)
			{
				this.defenseCnt.chance.great_receive_cnt++;
			}
			else if (judge == JUDGEMENT.PERFECT)
			{
				this.defenseCnt.chance.perfect_receive_cnt++;
			}
		}
		else if( attackPattern == ATTACK_PATTERN.NORMAL )
		{
			if( isSkillIndex >= 0 )//NORMAL SKILL
			{
				if( judge == JUDGEMENT.BAD )
				{
					this.defenseCnt.normal_skill.bad_receive_cnt++;
				}
				else if( judge == JUDGEMENT.GOOD )
				{
					this.defenseCnt.normal_skill.good_receive_cnt++;
				}
				else if( judge == JUDGEMENT.GREAT )
				{
					this.defenseCnt.normal_skill.great_receive_cnt++;
				}
				else if( judge == JUDGEMENT.PERFECT )
				{
					this.defenseCnt.normal_skill.perfect_receive_cnt++;
				}
			}
			else//NORMAL BALL
			{
				if( judge == JUDGEMENT.BAD )
				{
					this.defenseCnt.normal_ball.bad_receive_cnt++;
				}
				else if( judge == JUDGEMENT.GOOD )
				{
					this.defenseCnt.normal_ball.good_receive_cnt++;
				}
				else if( judge == JUDGEMENT.GREAT )
				{
					this.defenseCnt.normal_ball.great_receive_cnt++;
				}
				else if( judge == JUDGEMENT.PERFECT )
				{
					this.defenseCnt.normal_ball.perfect_receive_cnt++;
				}
			}
		}
	}

	//SERVER ATTACK Defense Count
	public void addAttackCnt( JUDGEMENT originalJudge, JUDGEMENT judge, ATTACK_PATTERN attackPattern,/*Defense Use*/ P_DIRECTION judgeDirection, int isSkillIndex/*Skill Check*/, float ball_ratio_time/**Ball Speed Count*/)
	{
		// A non-serve shot that did not fail counts as a successful return of the previous attack.
		// Serves have no incoming ball, so they skip this stage.
		if( attackPattern != ATTACK_PATTERN.SERVE && judge != JUDGEMENT.FAIL )
		{
			int lastItemIndex = Singleton<GameInstance>.instance.userAtackList.Count;
			// The last list entry is taken as the ball being returned, so userAtackList must hold
			// at least one entry here. Counters are chosen by that entry's pattern and judge, not
			// by this call's.
			ReqUserAttack lastItem = Singleton<GameInstance>.instance.userAtackList[lastItemIndex-1];

			if (lastItem.attack_pattern == ATTACK_PATTERN.SERVE)//EXCEPT
			{
				if (lastItem.isSkillIndex >= 0)//SERVE SKILL
				{
					this.defenseCnt.serve_skill.receive_defense_cnt++;
				}
				else//Serve Normal
				{
					this.defenseCnt.normal_serve.receive_defense_cnt++;
				}
			}
			else if (lastItem.attack_pattern == ATTACK_PATTERN.RALLY)
			{
				this.defenseCnt.power_rally.receive_defense_cnt++;
			}
			else if (lastItem.attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST || lastItem.attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
			{
				this.defenseCnt.leader_skill.receive_defense_cnt++;
			}
			else if (lastItem.attack_pattern == ATTACK_PATTERN.CHANCE_FIRST || lastItem.attack_pattern == ATTACK_PATTERN.CHANCE_THIRD)
			{
				if (lastItem.judge == JUDGEMENT.BAD)
				{
					this.defenseCnt.chance.bad_receive_defense_cnt++;
				}
				else if (lastItem.judge == JUDGEMENT.GOOD)
				{
					this.defenseCnt.chance.good_receive_defense_cnt++;
				}
				else if (lastItem.judge == JUDGEMENT.GREAT)
				{
					this.defenseCnt.chance.great_receive_defense_cnt++;
				}
				else if (lastItem.judge == JUDGEMENT.PERFECT)
				{
					this.defenseCnt.chance.perfect_receive_defense_cnt++;
				}
			}
			else if (lastItem.attack_pattern == ATTACK_PATTERN.NORMAL)
			{
				if (lastItem.isSkillIndex >= 0)//NORMAL SKILL
				{
					if (lastItem.judge == JUDGEMENT.BAD)
					{
						this.defenseCnt.normal_skill.bad_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.GOOD)
					{
						this.defenseCnt.normal_skill.good_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.GREAT)
					{
						this.defenseCnt.normal_skill.great_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.PERFECT)
					{
						this.defenseCnt.normal_skill.perfect_receive_defense_cnt++;
					}
				}
				else//NORMAL BALL
				{
					if (lastItem.judge == JUDGEMENT.BAD)
					{
						this.defenseCnt.normal_ball.bad_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.GOOD)
					{
						this.defenseCnt.normal_ball.good_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.GREAT)
					{
						this.defenseCnt.normal_ball.great_receive_defense_cnt++;
					}
					else if (lastItem.judge == JUDGEMENT.PERFECT)
					{
						this.defenseCnt.normal_ball.perfect_receive_defense_cnt++;
					}
				}
			}
		}

		// Rally shots are graded by originalJudge and are skipped entirely on FAIL. Chance, leader
		// and normal shots use judge and raise all_attack_cnt even on FAIL, with no graded
		// counter.
		if( attackPattern == ATTACK_PATTERN.RALLY )
		{
			if (originalJudge != JUDGEMENT.FAIL)
			{
				this.offenseCnt.power_rally.all_attack_cnt++;
				if (originalJudge == JUDGEMENT.BAD)
				{
					this.offenseCnt.power_rally.bad_attack_cnt++;
				}
				else if (originalJudge == JUDGEMENT.GOOD)
				{
					this.offenseCnt.power_rally.good_attack_cnt++;
				}
				else if (originalJudge == JUDGEMENT.GREAT)
				{
					this.offenseCnt.power_rally.great_attack_cnt++;
				}
				else if (originalJudge == JUDGEMENT.PERFECT)
				{
					this.offenseCnt.power_rally.perfect_attack_cnt++;
				}
			}
		}
		else if( attackPattern == ATTACK_PATTERN.CHANCE_FIRST || attackPattern == ATTACK_PATTERN.CHANCE_THIRD )
		{
			this.offenseCnt.chance.all_attack_cnt++;
			if (judge == JUDGEMENT.BAD)
			{
				this.offenseCnt.chance.bad_attack_cnt++;
			}
			else if (judge == JUDGEMENT.GOOD)
			{
				this.offenseCnt.chance.good_attack_cnt++;
			}
			else if (judge == JUDGEMENT.GREAT)
			{
				this.offenseCnt.chance.great_attack_cnt++;
			}
			else if (judge == JUDGEMENT.PERFECT)
			{
				this.offenseCnt.chance.perfect_attack_cnt++;
			}
		}
		else if (attackPattern == ATTACK_PATTERN.LEADER_SKILL_FIRST || attackPattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
		{
			// A leader-skill shot raises leader_skill_cnt and is also tallied into the chance
			// counters, so the chance totals include leader shots.
			this.offenseCnt.leader_skill_cnt++;
			this.offenseCnt.chance.all_attack_cnt++;
			if (judge == JUDGEMENT.BAD)
			{
				this.offenseCnt.chance.bad_attack_cnt++;
			}
			else if (judge == JUDGEMENT.GOOD)
			{
				this.offenseCnt.chance.good_attack_cnt++;
			}
			else if (judge == JUDGEMENT.GREAT)
			{
				this.offenseCnt.chance.great_attack_cnt++;
			}
			else if (judge == JUDGEMENT.PERFECT)
			{
				this.offenseCnt.chance.perfect_attack_cnt++;
			}
		}
		else if( attackPattern == ATTACK_PATTERN.NORMAL )
		{
			if( isSkillIndex >= 0 )//SKILL
			{
				this.offenseCnt.normal_skill.all_attack_cnt++;
				if( judge == JUDGEMENT.BAD )
				{
					this.offenseCnt.normal_skill.bad_attack_cnt++;
				}
				else if( judge == JUDGEMENT.GOOD )
				{
					this.offenseCnt.normal_skill.good_attack_cnt++;
				}
				else if( judge == JUDGEMENT.GREAT )
				{
					this.offenseCnt.normal_skill.great_attack_cnt++;
				}
				else if( judge == JUDGEMENT.PERFECT )
				{
					this.offenseCnt.normal_skill.perfect_attack_cnt++;
				}

				//CHECK BACKHAND
				if( isSkillIndex == 4 )
				{
					this.offenseCnt.first_backhand_normal_skill_cnt++;
				}
				//CHECK FOREHAND
				else if( isSkillIndex == 1 )
				{
					this.offenseCnt.first_forehand_normal_skill_cnt++;
				}
			}
			else
			{
				this.offenseCnt.normal_ball.all_attack_cnt++;
				if( judge == JUDGEMENT.BAD )
				{
					this.offenseCnt.normal_ball.bad_attack_cnt++;
				}
				else if( judge == JUDGEMENT.GOOD )
				{
					this.offenseCnt.normal_ball.good_attack_cnt++;
				}
				else if( judge == JUDGEMENT.GREAT )
				{
					this.offenseCnt.normal_ball.great_attack_cnt++;
				}
				else if( judge == JUDGEMENT.PERFECT )
				{
					this.offenseCnt.normal_ball.perfect_attack_cnt++;
				}
			}
		}
		else if( attackPattern == ATTACK_PATTERN.SERVE )
		{
			// Serves are counted regardless of judgement. The backhand serve count rises only for
			// a skill serve (index 0 or more) with judgeDirection BACKHAND.
			this.offenseCnt.all_serve_cnt++;
			if( isSkillIndex >= 0 )//SKILL
			{
				this.offenseCnt.serve_skill_cnt++;
				if( judgeDirection == P_DIRECTION.BACKHAND )
				{
					this.offenseCnt.backhand_serve_skill_cnt++;
				}
			}
		}

		//SUM_BALL_SPEED
		if( judge != JUDGEMENT.FAIL )
		{
			this.offenseCnt.sum_ball_speed += ball_ratio_time;
		}

		//DIRECTION_CENTER
		if( this.ownTeam.balldirection_now == 0.0f )
		{
			this.offenseCnt.direction_center_cnt++;
		}

		//TOTAL_CNT
		this.offenseCnt.all_cnt++;
	}

	public void addJudgementCnt(JUDGEMENT pJudge)
	{
		// allCnt and setCnt both rise on every call, even for a judgement outside the five graded
		// branches.
		this.judgementCnt.allCnt++;
		this.judgementCnt.setCnt++;


		if (pJudge == JUDGEMENT.PERFECT)
		{
			this.judgementCnt.perfectCnt++;
		}
		else if (pJudge == JUDGEMENT.GREAT)
		{
			this.judgementCnt.greatCnt++;
		}
		else if (pJudge == JUDGEMENT.GOOD)
		{
			this.judgementCnt.goodCnt++;
		}
		else if (pJudge == JUDGEMENT.BAD)
		{
			this.judgementCnt.badCnt++;
		}
		else if( pJudge == JUDGEMENT.FAIL )
		{
			this.judgementCnt.failCnt++;
		}
	}

	//skillHold
	public void addskillCnt( bool isSkillHold )
	{
		// Only a true flag adds one; false leaves skillCnt unchanged.
		if( isSkillHold )
		{
			this.judgementCnt.skillCnt = this.judgementCnt.skillCnt + 1;
		}
	}
	
	//RALLY
	public void addRallyCnt(ATTACK_PATTERN attack_pattern)
	{
		// Only the RALLY pattern raises powerRallyCnt; every other pattern is ignored.
		if (attack_pattern == ATTACK_PATTERN.RALLY)
		{
			this.judgementCnt.powerRallyCnt = this.judgementCnt.powerRallyCnt + 1;			
		}
	}
#endregion

	/// <summary>
	/// Looks up the character record by id and maps its element string with a case-sensitive
	/// switch. A missing record, or any other string such as "Rock", leaves the PAPER default.
	/// </summary>
	public SYNASTRY CalcSynastry(string pCharId)
	{
		Data_CharacterInfo refChar = DataManager.Instance.GetData<Data_CharacterInfo>(pCharId);
		SYNASTRY synastry = SYNASTRY.PAPER;
		if ( refChar != null )
		{
			switch( refChar.element )
			{
			case "paper":
				synastry = SYNASTRY.PAPER;
				break;
			case "rock":
				synastry = SYNASTRY.ROCK;
				break;
			case "scissor":
				synastry = SYNASTRY.SCISSOR;
				break;
			}
		}

		return synastry;
	}
}

/// <summary>
/// Builds server-side characters from the equipped list and answers the combat hooks through
/// whichever one is active.
/// </summary>
public class ServerPlayer : PlayerBase
{
	public ServerPlayer()
	{
	}

	/// <summary>
	/// Clears and rebuilds characterList with one ServerCharacter per equipped entry, in list
	/// order, so calling it again replaces the earlier objects. CalculateStat runs last, after the
	/// base stats, equipment stats, costume, racket and synastry are assigned.
	/// </summary>
	public void BuildCharacters()
	{
		this.characterList.Clear();
		foreach( CharacterInfo_Detail charInfo in this.playerInfo.equip_characters )
		{
			ServerCharacter charClass = new ServerCharacter();
			charClass.owner = this;
			charClass.level = charInfo.level;
			charClass.slot = charInfo.slot;

			GameUtil.CalcCharacterStat(charInfo, out charClass.controller._baseStat);
			GameUtil.CalcCharacterEquipStat(charInfo, out charClass.controller.equipmentSumStat);

			charClass.SetCostume(charInfo.char_id, charInfo.head_costume, charInfo.body_costume);
			charClass.SetRacket(charInfo.racket);

			charClass.synastry = CalcSynastry(charInfo.char_id);
			charClass.char_Id = charInfo.char_id;

			charClass.CalculateStat();

			this.characterList.Add(charClass);
		}
	}

	public override void ScoreResultCompleteInit()
	{
		// The flag is reset before the base hook, which does nothing.
		this.isScoreResultcomplete = false;

		base.ScoreResultCompleteInit();
	}
#region public Method
	// Server 상에서 관리되는 활성화 캐릭터의 아이디이다.
	public string GetActiveCharId()
	{
		// Same slot lookup as GetActiveCharInfo; yields that entry's char_id, or null when no
		// equipped character has the active slot.
		CharacterInfo_Detail characterInfo_Detail = this.playerInfo.equip_characters.Find(x => x.slot == this.activeCharIdx);
		if (characterInfo_Detail != null)
		{
			return characterInfo_Detail.char_id;
		}

		return null;
	}

	//chance 완성도.
	public override float CalculatedChance( JUDGEMENT judge )
	{
		// This and the other forwards need BuildCharacters to have run and activeCharIdx to match
		// a built slot. Otherwise GetActiveChar returns null and the call throws
		// NullReferenceException.
		return GetActiveChar().CalculatedChance( judge );
	}

	//ServerPlayer Attack ball speed
	public override float CalculatedAttack( JUDGEMENT judge )
	{
		return GetActiveChar().CalculatedAttack( judge );
	}

	//Great BUFF Add
	public override void CheckBuffCondition( bool ScoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint )
	{
		// Passes judgementCnt.allCnt + 1 as the first argument. For example, after 9 calls to
		// addJudgementCnt it passes 10.
		GetActiveChar().CheckBuffCondition( judgementCnt.allCnt + 1, ScoreOut, myScore, otherScore, skillIndex, myChancePoint );
	}
#endregion

#region Private Method

	public ServerCharacter GetActiveChar()
	{
		// Searches characterList, not playerInfo, so the result reflects the last BuildCharacters
		// call. Find returns the first slot match or null.
		return this.characterList.Find( x => x.slot == this.activeCharIdx );
	}

	// ServerPlayer 
	public override SYNASTRY GetSynastry()
	{
		return GetActiveChar().synastry;
	}
#endregion

	public override void ApplyDamage(float pDamage, SYNASTRY enemySynastry)
	{
		GetActiveChar().ApplyDamage(pDamage, enemySynastry);
	}

	public override void CleanUP()
	{
		base.CleanUP();
	}

	public bool isGameReady;
	public bool isServeSelectComplete; // SERVE선택이 완료되었음.
	public bool isScoreResultcomplete; //득점결과 후 . 애님 준비가 완료되었다.
	//ServerData - Client 기반의 정보
	public List<ServerCharacter> characterList = new List<ServerCharacter>();
}

/*
	Client Option Data
*/
[Serializable]
public static class PlayerOption
{
	/// <summary>
	/// The language is converted to its enum name and parsed straight back, which yields the same
	/// enum value. UUID comes from the "uuid" PlayerPrefs key, and GameInstance.GetUUID() is used
	/// only as the default when the key is absent; nothing here writes it back.
	/// </summary>
	public static void LoadOption()
	{
		string lang = UnityEngine.Application.systemLanguage.ToString();
		language = (UnityEngine.SystemLanguage)Enum.Parse(typeof(UnityEngine.SystemLanguage), lang);
		UUID = UnityEngine.PlayerPrefs.GetString("uuid", GameInstance.GetUUID());
	}

	public static void SaveOption()
	{
	}

	/// <summary>
	/// Reloads the options on every call. Only Korean maps to KOREAN, and every other system
	/// language maps to ENGLISH.
	/// </summary>
	public static LANGUAGE_TYPE GetLanguage()
	{
		LoadOption();
		if (language == UnityEngine.SystemLanguage.Korean)
			return LANGUAGE_TYPE.KOREAN;
		else return LANGUAGE_TYPE.ENGLISH;
	}

	private static UnityEngine.SystemLanguage language;

	public static string UUID;
}

/// <summary>
/// All fields are loaded once, when the type is first used. Resources.Load gives null for a missing
/// path, and the setters below then assign that null.
/// </summary>
public static class SettingResources
{
	public static UnityEngine.Sprite stat_atk_icon = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Stat/ICON_atk");
	public static UnityEngine.Sprite stat_health_icon = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Stat/ICON_hp");
	public static UnityEngine.Sprite stat_chance_icon = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Stat/ICON_chance");
	public static UnityEngine.Sprite stat_accuracy_icon = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Stat/ICON_hit");
	public static UnityEngine.Sprite stat_special_icon = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Stat/sample_stat_skill");
	
	public static UnityEngine.Sprite skill_leader_bg = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/SKILL_leaderBG");
	public static UnityEngine.Sprite skill_stroke_bg = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/SKILL_normalBG");
	public static UnityEngine.Sprite skill_serve_bg = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/SKILL_serveBG");

	public static UnityEngine.Sprite rewardOutBg_common = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_commonBG2");
	public static UnityEngine.Sprite rewardOutBg_normal = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_normalBG2");
	public static UnityEngine.Sprite rewardOutBg_rare = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_rareBG2");
	public static UnityEngine.Sprite rewardOutBg_epic = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_epicBG2");
	public static UnityEngine.Sprite rewardOutBg_legend = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_legendBG2");

	public static UnityEngine.Sprite rewardInBg_common = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_BG1");
	public static UnityEngine.Sprite rewardInBg_normal = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_BG1");
	public static UnityEngine.Sprite rewardInBg_rare = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_BG1");
	public static UnityEngine.Sprite rewardInBg_epic = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_BG1");
	public static UnityEngine.Sprite rewardInBg_legend = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_frame_BG1");

	public static UnityEngine.Sprite rewardBg_common_small = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_small_common");
	public static UnityEngine.Sprite rewardBg_normal_small = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_small_normal");
	public static UnityEngine.Sprite rewardBg_rare_small = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_small_rare");
	public static UnityEngine.Sprite rewardBg_epic_small = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_small_epic");
	public static UnityEngine.Sprite rewardBg_legend_small = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/ITEM_small_legend");

	//Monetary
	public static UnityEngine.Sprite rewardMonetary_gold = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Monetary/goods_gold");
	public static UnityEngine.Sprite rewardMonetary_cash = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Monetary/goods_jewelry");
	public static UnityEngine.Sprite rewardMonetary_PT = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Monetary/mission_point_sample");

	/// <summary>
	/// Static initialisers run in declaration order, so the gold and cash sprites are already
	/// loaded here. Index 0 is gold and index 1 is cash.
	/// </summary>
	public static UnityEngine.Sprite[] monetorySprite = { rewardMonetary_gold, rewardMonetary_cash }; 

	public static UnityEngine.Sprite equip_non_frame = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/frame_equi_non");
	public static UnityEngine.Sprite equip_normal_frame = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/frame_equi_normal");
	public static UnityEngine.Sprite equip_rare_frame = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/frame_equi_rare");
	public static UnityEngine.Sprite equip_epic_frame = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/frame_equi_epic");
	public static UnityEngine.Sprite equip_legend_frame = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/frame_equi_legend");

	public static UnityEngine.Sprite today_common = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_common");
	public static UnityEngine.Sprite today_normal = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_normal");
	public static UnityEngine.Sprite today_rare = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_rare");
	public static UnityEngine.Sprite today_epic = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_epic");
	public static UnityEngine.Sprite today_legend = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_legend");
	public static UnityEngine.Sprite today_char = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/shop_todayGoods_character");

	public static UnityEngine.Sprite charcter_bg = UnityEngine.Resources.Load<UnityEngine.Sprite>("Icon/Grade/team_character_BG1");

	public static UnityEngine.Material gray_scale = UnityEngine.Resources.Load<UnityEngine.Material>("Icon/M_GrayScale");

	public static UnityEngine.Material guide_screen = new UnityEngine.Material(UnityEngine.Shader.Find("Tutorial/GuideScreen"));

	/// <summary>
	/// A null image makes this a no-op. Parts "character" always gets today_char whatever the
	/// grade. Grades 1 and 2 both get today_normal, and any grade outside 1 to 5 leaves the current
	/// sprite unchanged.
	/// </summary>
	public static void SettingTodayGrade(string p_parts, int p_grade, UnityEngine.UI.Image p_item)
	{
		if (p_item != null)
		{
			if (p_parts != null && p_parts.Equals("character")) p_item.sprite = today_char;
			else
			{
				switch (p_grade)
				{
					case 1:
						p_item.sprite = today_normal;
						break;
					case 2:
						p_item.sprite = today_normal;
						break;
					case 3:
						p_item.sprite = today_rare;
						break;
					case 4:
						p_item.sprite = today_epic;
						break;
					case 5:
						p_item.sprite = today_legend;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Sets each non-null image for the grade. Grade 1 never touches equip_frame, and a grade
	/// outside 1 to 5 changes nothing. Example: grade 3 with only the two required images sets the
	/// rare outer frame and the inner background.
	/// </summary>
	public static void SettingRewardGrade(int grade, UnityEngine.UI.Image rewardBg_out, UnityEngine.UI.Image rewardBg_in,
											UnityEngine.UI.Image rewardBg_small = null, UnityEngine.UI.Image equip_frame = null)
	{
		switch (grade)
		{
			case 1:
				if (rewardBg_out != null)
					rewardBg_out.sprite = rewardOutBg_common;
				if (rewardBg_in != null)
					rewardBg_in.sprite = rewardInBg_common;
				if (rewardBg_small != null)
					rewardBg_small.sprite = rewardBg_common_small;
				break;
			case 2:
				if (rewardBg_out != null)
					rewardBg_out.sprite = rewardOutBg_normal;
				if (rewardBg_in != null)
					rewardBg_in.sprite = rewardInBg_normal;
				if (rewardBg_small != null)
					rewardBg_small.sprite = rewardBg_normal_small;
				if (equip_frame != null)
					equip_frame.sprite = equip_normal_frame;
				break;
			case 3:
				if (rewardBg_out != null)
					rewardBg_out.sprite = rewardOutBg_rare;
				if (rewardBg_in != null)
					rewardBg_in.sprite = rewardInBg_rare;
				if (rewardBg_small != null)
					rewardBg_small.sprite = rewardBg_rare_small;
				if (equip_frame != null)
					equip_frame.sprite = equip_rare_frame;
				break;
			case 4:
				if (rewardBg_out != null)
					rewardBg_out.sprite = rewardOutBg_epic;
				if (rewardBg_in != null)
					rewardBg_in.sprite = rewardInBg_epic;
				if (rewardBg_small != null)
					rewardBg_small.sprite = rewardBg_epic_small;
				if (equip_frame != null)
					equip_frame.sprite = equip_epic_frame;
				break;
			case 5:
				if (rewardBg_out != null)
					rewardBg_out.sprite = rewardOutBg_legend;
				if (rewardBg_in != null)
					rewardBg_in.sprite = rewardInBg_legend;
				if (rewardBg_small != null)
					rewardBg_small.sprite = rewardBg_legend_small;
				if (equip_frame != null)
					equip_frame.sprite = equip_legend_frame;
				break;
		}
	}
}

#region DB_ItemInfo

[Serializable]
public class CharacterInfo
{
	public string char_id;

	public string costume_id;

	public string costume_head;

	public string costume_body;

	public string racket_id;

	/// <summary>
	/// Starts with six default elements per instance, so slots not filled in stay at their default.
	/// </summary>
	public SkillEntry[] skills = new SkillEntry[6];

	public int grade;
}

#endregion

[Serializable]
public class PetInfo
{
	public string char_id;
}

public class PlayAnimParam
{
	public PlayAnimParam()
	{
	}

	/// <summary>
	/// Copies the arguments into the fields. Cross-fade defaults to true and the length defaults to
	/// 0 when they are not given.
	/// </summary>
	public PlayAnimParam(string pAniName, UnityEngine.WrapMode pWarpMode, bool pIsForcePlay, bool isCrossFade = true, float fLength = 0.0f)
	{
		this.aniName = pAniName;
		this.warpMode = pWarpMode;
		this.isForcePlay = pIsForcePlay;
		this.isCrossFade = isCrossFade;
		this.fLength = fLength;
	}

	public string aniName;
	public UnityEngine.WrapMode warpMode;
	public bool isForcePlay;
	public bool isCrossFade;
	public float fLength;
}
