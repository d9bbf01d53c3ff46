/*
 * Holds one player's team: up to three Character instances built from the equipped list, an
 * optional pet, and a first-in-first-out queue of remote attack broadcasts. BuildCharacters must
 * run before any combat call, because the PlayerBase overrides forward to GetActiveChar(), the
 * instance at activeCharIdx. SwitchIngameCharacter moves another instance onto the table anchor
 * and takes over the outgoing one's direction and position. The bench helpers loop over every
 * non-null instance other than the active one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Network.Packet;
using Network.Protocols;


public class ClientPlayer : PlayerBase
{
	public string GUID;

	/// <summary>
	/// Filled by BuildCharacters at each entry's index in the slot-sorted equip list. Positions
	/// without data stay null.
	/// </summary>
	public Character[] charsInstances = new Character[3];
    public PetCharacter petInstance;

	public PlayerState networkPlayer;

	public AISimulator simulator = new AISimulator();

	private Queue<Broad2CastAttack> remoteAttacks = new Queue<Broad2CastAttack>();

	/// <summary>
	/// Reads the oldest queued attack without removing it. Returns null when the queue is empty.
	/// </summary>
	public Broad2CastAttack remoteAttacks_now
	{
		get
		{
			if(remoteAttacks.Count > 0)
			{
				return remoteAttacks.Peek();
			}
			return null;
		}
	}

	/// <summary>
	/// Reading this property removes the oldest attack. Returns null when the queue is empty.
	/// </summary>
	public Broad2CastAttack remoteAttacks_pop
	{
		get
		{
			if(remoteAttacks.Count > 0)
			{
				return remoteAttacks.Dequeue();
			}
			return null;
		}
	}

	public void AddRemoteAttack(Broad2CastAttack remoteInfo)
	{
		remoteAttacks.Enqueue(remoteInfo);
	}
    
	public void BuildCharacters(bool isLobby = false)
	{
		// 캐릭터가 보유하고 있는 슬롯 기준으로 정렬함.
		playerInfo.equip_characters.Sort(delegate(CharacterInfo_Detail x, CharacterInfo_Detail y) {
			// Sorts the equip list in place by slot, with null entries placed first.
			if( x == null ) return y == null ? 0 : -1; if( y == null ) return 1;
			return x.slot.CompareTo( y.slot );
		});
		
		List<CharacterInfo_Detail> enemys_chars = playerInfo.equip_characters;
		for (int i = 0; i < enemys_chars.Count; i ++)
		{
			CharacterInfo_Detail data = enemys_chars[i];
			
			if (data != null)
			{
				// Created with no parent; it is placed on a table later by SetPosition or
				// SwitchIngameCharacter.
				Character newChar = Character.Create(null);
                newChar.owner = this;
				// 캐릭터 레벨 정보
				newChar.level = data.level;
                // 캐릭터 슬롯 정보
                newChar.slot = data.slot;

				GameUtil.CalcCharacterStat(data, out newChar.controller._baseStat);
                GameUtil.CalcCharacterEquipStat(data, out newChar.controller.equipmentSumStat);
				// 코스튬
				newChar.SetCostume(data.char_id, data.head_costume, data.body_costume);
				// 라켓
				newChar.SetRacket(data.racket);
				// 버프
				string activate_buffs = string.Empty;
				// Each active buff id is followed by ':', then the two chance buffs. For buffs b1
				// and b2 and chance buffs c1 and c2 the result is "b1:b2:c1:c2:".
				playerInfo.activate_buffs.ForEach(x =>{
					activate_buffs += x.buff_id+":";
				});
				activate_buffs += GlobalVariable.chance_buff_01 + ":";
				activate_buffs += GlobalVariable.chance_buff_02 + ":";
				newChar.ReservedSkills(activate_buffs, "activate_buffs");

				newChar.synastry = CalcSynastry(data.char_id);
				newChar.CalculateStat();
				newChar.InitChar();

				// The list order fixes each skill's index, 0 to 5, which is passed to SkillEntry.
				List<Skill> charSkills = new List<Skill>()
				{
					data.sf_skill, data.nf_skill_01, data.nf_skill_02,
					data.sb_skill, data.nb_skill_01, data.nb_skill_02
				};
				for (int sIdx=0; sIdx<6; ++sIdx )
				{
					newChar.skills[sIdx] = new SkillEntry(data.char_id, charSkills[sIdx], sIdx);
				}

				// Starts inactive; GetActiveChar activates the instance when it is first
				// requested.
				newChar.gameObject.SetActive(false);

				charsInstances[i] = newChar;
			}
		}

        // Re-sorts the instances by slot with nulls first, but only when there are three or more
        // equip entries.
        if (3 <= enemys_chars.Count)
            ArrayUtil.Sort(charsInstances, delegate(Character a, Character b) {
                if( a == null ) return b == null ? 0 : -1; if( b == null ) return 1;
                return a.slot.CompareTo( b.slot );
            });

        // The first position becomes active. The pet is built only when pet info exists.
        SetActiveCharIdx(0);
        if (null != _petInfo)
        {
            BuildPet(isLobby);
        }
	}
    
	/// <summary>
	/// Activates the object on demand. Returns null when the active slot is empty.
	/// </summary>
	public Character GetActiveChar()
	{
		if (null != charsInstances[activeCharIdx])
		{
			if (!charsInstances[activeCharIdx].gameObject.activeSelf)
			{
				charsInstances[activeCharIdx].gameObject.SetActive(true);
			}
			return charsInstances[activeCharIdx];
		}
		
		return null;
	}

    public PetCharacter GetActivePet()
    {
        return petInstance;
    }

	/// <summary>
	/// Does nothing when no instance has charId or when it is already active. The direction and
	/// position are copied before SetActiveCharIdx, while activeCharIdx still points to the
	/// outgoing character.
	/// </summary>
	public void SwitchIngameCharacter(string charId, TableTemplate _tableTemp)
	{
		// Position of the matching character in charsInstances, or -1 when none matches.
		int pickupIndex = Array.FindIndex(charsInstances, c => null != c && charId.Equals(c.char_Id));
		if (pickupIndex >= 0 && pickupIndex != activeCharIdx)
		{
			charsInstances[activeCharIdx].transform.SetParent(null);
			
			charsInstances[pickupIndex].gameObject.SetActive(true);
			charsInstances[activeCharIdx].gameObject.SetActive(false);
			
			// 1팀 0, 2팀 1
			int slotIdx = ownTeam.members.FindIndex(s => s.playerName == playerName);
			// A team index above 0 uses the right anchor; index 0, or -1 when the name is not
			// found, uses the left. For example, the second member of team A goes to A_Right_Char.
			if (slotIdx > 0)
			{
				charsInstances[pickupIndex].transform.SetParent(teamSide == TEAM.A ? _tableTemp.A_Right_Char : _tableTemp.B_Right_Char);
			}
			else
			{
				charsInstances[pickupIndex].transform.SetParent(teamSide == TEAM.A ? _tableTemp.A_Left_Char : _tableTemp.B_Left_Char);
			}
			charsInstances[pickupIndex].transform.localPosition = Vector3.zero;
			charsInstances[pickupIndex].transform.localRotation = Quaternion.identity;

			charsInstances[pickupIndex].SetState(CharacterBase.STATE.IDLE);
			
			charsInstances[pickupIndex].direction = charsInstances[activeCharIdx].direction;
			charsInstances[pickupIndex].position = charsInstances[activeCharIdx].position;

			// 캐릭터 교체 시, 나오는 이펙트 추가
			charsInstances[pickupIndex].ShowCreateEffect();

            SetActiveCharIdx(pickupIndex);
		}
	}
	
	public override void CleanUP()
	{
		// Destroys and clears each slot from the last to the first, then destroys the pet if one
		// exists.
		for (int i = charsInstances.Length-1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(charsInstances[i]);
			charsInstances[i] = null;
		}

        if (null != petInstance)
            UnityEngine.Object.Destroy(petInstance);
	}

	/// <summary>
	/// Returns the matching entry's slot, not its list position, so a character in slot 2 at list
	/// index 0 returns 2. Returns -1 when there is no match.
	/// </summary>
	public int FindCharacterIndex(string charID)
	{
		for (int i = 0; i < playerInfo.equip_characters.Count; i ++)
		{
			if (playerInfo.equip_characters[i].char_id.Equals(charID))
			{
				return playerInfo.equip_characters[i].slot;
			}
		}
		return -1;
	}

	public CharacterInfo_Detail FindEquipCharacterInfo(string charID)
	{
		foreach( CharacterInfo_Detail _chInfo in playerInfo.equip_characters )
		{
			if( _chInfo.char_id.Equals(charID) )
			{
				return _chInfo;
			}
		}
		return null;
	}

	public CharacterInfo_Detail FindEquipCharacterInfo(int index)
	{
		foreach( CharacterInfo_Detail _chInfo in playerInfo.equip_characters )
		{
			if( _chInfo.slot == index )
			{
				return _chInfo;
			}
		}
		return null;
	}

    /// <summary>
    /// In a match the pet is parented to the scene object "A_Pet" or "B_Pet" for its team; in the
    /// lobby it has no parent. An existing pet with the same char id is kept unchanged, and any
    /// other pet is destroyed and rebuilt.
    /// </summary>
    public void BuildPet(bool isLobby)
    {
        Transform parent = null;
        if (!isLobby)
        {
            var petAnchor = teamSide == TEAM.A ? GameObject.Find("A_Pet") : GameObject.Find("B_Pet");
            parent = petAnchor.transform;
        }

        if (null != petInstance)
        {
            if (petInstance.GetComponent<PetCharacter>().char_Id != _petInfo.char_id)
                GameObject.DestroyImmediate(petInstance.gameObject);
            else
                return;
        }
		
		petInstance = PetCharacter.Create( parent );
        petInstance.SetCostume(_petInfo.char_id);

		petInstance.transform.localPosition = Vector3.zero;
		petInstance.transform.localRotation = Quaternion.identity;
		petInstance.SetState(PetCharacter.STATE.INGAME_IDLE);
    }
	
	public Network.Protocols.ReqUserAttack GetAttackCmd(ReqUserAttack prevAtk)
	{
		return new ReqUserAttack();
	}

	/// <summary>
	/// Moves the active character under parent and resets its local scale, position and rotation.
	/// </summary>
	public void SetPosition(Transform parent)
	{
		charsInstances[activeCharIdx].transform.SetParent(parent);
		charsInstances[activeCharIdx].transform.localScale = Vector3.one;
		charsInstances[activeCharIdx].transform.localPosition = Vector3.zero;
		charsInstances[activeCharIdx].transform.localRotation = Quaternion.identity;
	}
	
	public string Attack(ReqUserAttack currAction, ATTACK_PATTERN attack_pattern)
	{
		return GetActiveChar().Attack( attack_pattern, currAction.judge, currAction.fail_reason, currAction.isSkillIndex, P_POSITION.CENTER, currAction.ball_ratio );
	}

	public override float CalculatedChance(JUDGEMENT judge)
	{
		return GetActiveChar().CalculatedChance(judge);
	}
	public override float CalculatedAttack(JUDGEMENT judge)
	{
		return GetActiveChar().CalculatedAttack(judge);
	}
	public override float CalculatedDamage(float pDamage, SYNASTRY enemySynastry)
	{
		return GetActiveChar().CalculatedDamage(pDamage, enemySynastry);
	}
	
	public override SYNASTRY GetSynastry()
    {
        return GetActiveChar().synastry;
	}
	
	public override void ApplyNormalDamage(JUDGEMENT judge)
	{
		GetActiveChar().ApplyNormalDamage(judge);
	}
	public override void ApplyLeaderDamage()
	{
		GetActiveChar().ApplyLeaderDamage();
	}
	public override void ApplyDamage(float pDamage, SYNASTRY enemySynastry)
	{
		GetActiveChar().ApplyDamage(pDamage, enemySynastry);
	}
	
	public override void CheckBuffCondition(bool ScoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint)
	{
		// Passes the total judgement count plus one as the first argument.
		GetActiveChar().CheckBuffCondition(judgementCnt.allCnt+1, ScoreOut, myScore, otherScore, skillIndex, myChancePoint);
	}
	
	public override void ScoreResultCompleteInit()
	{
		// Clears only the per-set count; allCnt keeps growing.
		judgementCnt.setCnt = 0;
	}
	
	public override float GetAccuracy()
	{
		return GetActiveChar().controller.calculateStat.GetRealAccuracy();
	}
	
	public override float GetActiveCharHealth()
	{
		return GetActiveChar().health;
	}

	/// <summary>
	/// Picks the bench character with the highest health. The comparison is strict, so on a tie the
	/// earlier index wins. For example, health [active, 30, 50] returns index 2's id. Returns an
	/// empty string when no bench character has health above 0.
	/// </summary>
	public override String AutoSwitchPlayerId()
	{
		string id = string.Empty;
		float maxHealth = 0f;
		for (int i =0; i< charsInstances.Length; i++)
		{
			if (i != activeCharIdx && null != charsInstances[i])
			{
				if (charsInstances[i].health > maxHealth)
				{
					maxHealth = charsInstances[i].health;
					id = charsInstances[i].char_Id;
				}
			}
		}
		return id;
	}
	public override void AddBenchPlayerHealth()
	{
		for (int i =0; i< charsInstances.Length; i++)
		{
			if (i != activeCharIdx && null != charsInstances[i])
			{
				charsInstances[i].AddBenchPlayerHealth();
			}
		}

	}
	
	/// <summary>
	/// Nulls are skipped, so a list index may not match the slot position.
	/// </summary>
	public List<float> GetAllCharHealth()
	{
		List<float> result = new List<float>();
		
		for (int i =0; i< charsInstances.Length; i++)
		{
			if (charsInstances[i]!= null)
			{
				result.Add(charsInstances[i].GetHpRatio());
			}
		}
		return result;
	}

	public int GetCharCount()
	{
		// Counts every equip entry, null ones included.
		return playerInfo.equip_characters.Count;
	}
}
