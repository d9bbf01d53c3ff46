/*
 * Sums the buff values of a set of passive skills into one total per buff type, for stat code to
 * read. Set zeroes the totals and then calls Add once per skill, so the fields always reflect just
 * the list last passed in. Add routes each skill's buffValue to the field named like its buffType.
 * Values add up rather than replace, so two ATK_PER_REV skills of 0.1 and 0.05 give 0.15.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillEffect {

	#region Static Parameter
	public float	ATK_REV;
	public float	ATK_PER_REV;
	public float	MAX_HP_REV;
	public float	CURRENT_HP_REV;
	public float	CURRENT_HP_PER_REV;
	public float	CHANCE_REV;
	public float	CHANCE_PER_REV;
	public float	ACCURACY_REV;
	public float	ACCURACY_PER_REV;
	public float	GUARD_REV;
	public float	GUARD_PER_REV;
	public float	FEVER_ATK_PER_REV;
	public float	FEVER_ACCURACY_PER_REV;
	#endregion

	/// <summary>
	/// Only the constructor empties this list; Clear and Set leave it as it is.
	/// </summary>
	public List<PassiveSkill> applySkills = new List<PassiveSkill>();

	/// <summary>
	/// Starts with every total at zero and no recorded skills.
	/// </summary>
	public PassiveSkillEffect()
	{
		Clear();
		applySkills.Clear();
	}

	/// <summary>
	/// Clearing first keeps totals from a previous call from being counted twice.
	/// </summary>
	public void Set( List<PassiveSkill> activeSkills )
	{
		Clear();
		foreach ( PassiveSkill skill in activeSkills )
		{
			Add(skill);
		}
	}

	public void Clear()
	{
		ATK_REV = 0f;
		ATK_PER_REV = 0f;
		MAX_HP_REV = 0f;
		CURRENT_HP_REV = 0f;
		CURRENT_HP_PER_REV = 0f;
		CHANCE_REV = 0f;
		CHANCE_PER_REV = 0f;
		ACCURACY_REV = 0f;
		ACCURACY_PER_REV = 0f;
		GUARD_REV = 0f;
		GUARD_PER_REV = 0f;
		FEVER_ATK_PER_REV = 0f;
		FEVER_ACCURACY_PER_REV = 0f;
	}

	/// <summary>
	/// Buff types without a case here are ignored and change no total.
	/// </summary>
	public void Add( PassiveSkill skill )
	{
		switch ( skill.buffType )
		{
			case CMD_BUFF_TYPE.ATK_REV:				  ATK_REV += skill.buffValue;			break;
			case CMD_BUFF_TYPE.ATK_PER_REV:			  ATK_PER_REV += skill.buffValue;		break;
			case CMD_BUFF_TYPE.MAX_HP_REV:			  MAX_HP_REV += skill.buffValue;		break;
			case CMD_BUFF_TYPE.CURRENT_HP_REV:		  CURRENT_HP_REV += skill.buffValue;	break;
			case CMD_BUFF_TYPE.CURRENT_HP_PER_REV:	  CURRENT_HP_PER_REV += skill.buffValue; break;
			case CMD_BUFF_TYPE.CHANCE_REV:			  CHANCE_REV += skill.buffValue;		break;
			case CMD_BUFF_TYPE.CHANCE_PER_REV:		  CHANCE_PER_REV += skill.buffValue;	break;
			case CMD_BUFF_TYPE.ACCURACY_REV:		  ACCURACY_REV += skill.buffValue;		break;
			case CMD_BUFF_TYPE.ACCURACY_PER_REV:	  ACCURACY_PER_REV += skill.buffValue;	break;
			case CMD_BUFF_TYPE.GUARD_REV:			  GUARD_REV += skill.buffValue;			break;
			case CMD_BUFF_TYPE.GUARD_PER_REV:		  GUARD_PER_REV += skill.buffValue;		break;
			case CMD_BUFF_TYPE.FEVER_ATK_PER_REV:	  FEVER_ATK_PER_REV += skill.buffValue; break;
			case CMD_BUFF_TYPE.FEVER_ACCURACY_PER_REV: FEVER_ACCURACY_PER_REV += skill.buffValue; break;
		}
	}
	}
