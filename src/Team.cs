/*
 * Holds one side of a match: its players, score, chance gauge and the record of the current rally.
 * Each accepted shot in a rally adds one speed and one direction entry through ControlBallSpeed
 * and ControlBallDirection. The _now and _avr properties read those entries, with defaults when
 * there are none. ScoreResultCompleteInit clears the rally record after a point. The state methods
 * send match events such as entrance, point won or lost, and victory to each member's active
 * character and pet. Most of these methods cast members to ClientPlayer, while GetActiveSPlayer
 * casts to ServerPlayer, so the callers determine which kind the list holds.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Team {

    public TEAM                 teamSide;
    public string               nameTag;
	public List<PlayerBase>     members = new List<PlayerBase>();

	public bool isMyTeam;

	/// <summary>
	/// One entry per accepted shot this rally, added only by ControlBallSpeed and
	/// ControlBallDirection.
	/// </summary>
	List<float> ballSpeeds = new List<float>();
	List<float> balldirections = new List<float>();

	int _activePlayerIdx;
	int strokeCount;

	/// <summary>
	/// The gauge is full at 100, which isChance tests.
	/// </summary>
	[Range(0, 100)]
	public float chancePoint;
    public int leaderSkillDefenceCount;

	public int teamScore;

    public bool isChance
    {
        get { return chancePoint >= 100f ? true : false; }
    }

	/// <summary>
	/// Returns the latest shot's speed, or the initial ball speed before any shot. The setter
	/// replaces only the last entry and does nothing while the list is empty.
	/// </summary>
	public float ballspeed_now
	{
		get 
		{
			if (ballSpeeds.Count > 0)
				return ballSpeeds[ballSpeeds.Count - 1];
			else 
				return GlobalVariable.ballInitialValue;
		}
		set 
		{
			if (ballSpeeds.Count > 0) 
			{
				ballSpeeds.RemoveAt (ballSpeeds.Count - 1);
				ballSpeeds.Add (value);
			}
		}
	}

	public float balldirection_now
	{
		get 
		{ 
			if (balldirections.Count > 0)
				return balldirections[balldirections.Count - 1];
			else 
				return 0f;
		}
		set
		{
			if (balldirections.Count > 0) 
			{
				balldirections.RemoveAt (balldirections.Count - 1);
				balldirections.Add (value);
			}
		}
	}

	/// <summary>
	/// The mean of all shot speeds this rally, or the initial speed when there are none; for 10, 20
	/// and 30 it is 20.
	/// </summary>
	public float ballspeed_avr
	{
		get
		{ 
			float averValue = GlobalVariable.ballInitialValue;

			if (ballSpeeds.Count > 0) 
			{
				float sum = 0;
				ballSpeeds.ForEach (s => sum += s);
				averValue = sum / ballSpeeds.Count;
			}

			return averValue;
		}
	}

	/// <summary>
	/// The mean of the -1/0/1 direction entries, so the result lies between -1 and 1 and is 0 when
	/// there are none.
	/// </summary>
	public float balldirection_avr
	{
		get
		{ 
			float averValue = 0;

			if (balldirections.Count > 0)
			{
				float sum = 0;
				balldirections.ForEach (s => sum += s);
				averValue = sum / (float)balldirections.Count;
			}

			return averValue;
		}
	}

    public float damage
    {
        get;
        set;
    }

	/// <summary>
	/// Finds the member whose slot equals the active index, not the member at that list position;
	/// returns null when none match.
	/// </summary>
	public PlayerBase GetActivePlayer()
    {
		if (0 < members.Count)
			return members.Find(x => x.slot == _activePlayerIdx);

        return null;
	}

	public void SetActivePlayerIdx(int playerIdx)
    {
		_activePlayerIdx = playerIdx;
    }

	public int GetActivePlayerIdx()
    {
		return _activePlayerIdx;
    }

    public int FindPlayerIndex( string playerName )
    {
		PlayerBase player = members.Find(x => x.playerName == playerName);
		if (player != null)
			return player.slot;

		return -1;
    }

    /// <summary>
    /// Cycles the index through 0 to Count-1: with two members, 1 becomes 0. The list must not be
    /// empty, since a modulo by zero throws.
    /// </summary>
    public void ShiftPlayer()
    {
        _activePlayerIdx = (_activePlayerIdx + 1) % members.Count;
    }

    /// <summary>
    /// Adds the player's name and a trailing space to nameTag, so adding A then B gives "A B ".
    /// </summary>
    public void AddPlayer(PlayerBase player)
    {
		player.teamSide = teamSide;
		player.ownTeam = this;
		nameTag = nameTag + player.playerName + " ";
        members.Add(player);

    }
    
    /// <summary>
    /// The opposing team loses all its members; on the player's own team only players whose
    /// decision is USER remain. Removals are collected first because a list cannot change while
    /// foreach runs over it.
    /// </summary>
    public void ClearMember()
    {
        if (!isMyTeam)
        {
            members.Clear();
        }
        else {
            List<PlayerBase> tempList = new List<PlayerBase>();
            foreach (PlayerBase player in members)
            {
                if (PLAYER_DECISION_STATE.USER != player.playerDecision)
                    tempList.Add(player);
            }

            if (0 < tempList.Count)
            {
                foreach (PlayerBase tmp in tempList)
                {
                    members.Remove(tmp);
                }
            }
        }
    }

    /// <summary>
    /// Calls each player's CleanUP before the list is cleared, then resets score, gauge, active
    /// index and defence count.
    /// </summary>
    public void CleanUP()
    {
        isMyTeam = false;

        foreach ( PlayerBase playerBase in members )
        {
            playerBase.CleanUP();
        }

        members.Clear();

        _activePlayerIdx = 0;
        chancePoint = 0;
        teamScore = 0;
        leaderSkillDefenceCount = 0;
    }

    public ClientPlayer GetActiveCPlayer()
    {
        return (ClientPlayer)GetActivePlayer();
    }

    public ServerPlayer GetActiveSPlayer()
    {
        return (ServerPlayer)GetActivePlayer();
    }

	#region		STATE
	/// <summary>
	/// With two or more members, the first two take the left and right spots; a single member takes
	/// the left spot.
	/// </summary>
	public void Entrance()
	{
		TableTemplate tableTemplate = TableTemplate.instance;

		if (1 < members.Count) // Double Team
		{
            ((ClientPlayer)members[0]).SetPosition(teamSide == TEAM.A ? tableTemplate.A_Left_Char : tableTemplate.B_Left_Char);
            ((ClientPlayer)members[1]).SetPosition(teamSide == TEAM.A ? tableTemplate.A_Right_Char : tableTemplate.B_Right_Char);
		}
		else if (0 < members.Count) // Single Team
		{
            GetActiveCPlayer().SetPosition(teamSide == TEAM.A ? tableTemplate.A_Left_Char : tableTemplate.B_Left_Char);
		}
		// Characters on the local team play the full entrance, the others an idle entrance; pets
		// on both sides enter their ENTRANCE state.
		if (isMyTeam) 
		{
			foreach (ClientPlayer player in members) 
			{
				player.GetActiveChar().Entrance();
                if (null != player.petInstance)
                {
                    player.petInstance.SetState(PetCharacter.STATE.ENTRANCE);
                }
			}
		} 
		else 
		{
			foreach ( ClientPlayer player in members ) 
			{
				player.GetActiveChar().EntranceIdle ();
                if (null != player.petInstance)
                {
                    player.petInstance.SetState(PetCharacter.STATE.ENTRANCE);
                }
            }
		}
	}

	/// <summary>
	/// The active character waits to serve or to receive, depending on isServe.
	/// </summary>
	public void PlayStart(bool isServe)
	{
		GetActiveCPlayer().GetActiveChar().SetState((isServe == true?CharacterBase.STATE.SERVE_IDLE : CharacterBase.STATE.RESPONSE_IDLE));
	}

	public P_POSITION Defence( P_POSITION ball_position )
	{
        return GetActiveCPlayer().GetActiveChar().Defence(ball_position);
	}

	public void Success()
	{
        foreach (ClientPlayer player in members)
        {
            player.GetActiveChar().Success();
            if (null != player.petInstance)
            {
                player.petInstance.SetState(PetCharacter.STATE.GETPOINT);
            }
        }
	}

	public void Fail()
	{
        foreach (ClientPlayer player in members)
        {
            player.GetActiveChar().Fail();
            if (null != player.petInstance)
            {
                player.petInstance.SetState(PetCharacter.STATE.LOSEPOINT);
            }
        }
	}

	public void Victory()
	{
        foreach (ClientPlayer player in members)
        {
            player.GetActiveChar().Victory();
            if (null != player.petInstance)
            {
                player.petInstance.SetState(PetCharacter.STATE.VICTORY);
            }
        }
	}

	#endregion

	/// <summary>
	/// The Turn methods switch one effect for every character instance of every member and skip
	/// null slots.
	/// </summary>
	public void TurnChanceEffectOff()
	{
		foreach (ClientPlayer player in members) {

			foreach (Character character in player.charsInstances) {
				if (null != character) {
					character.ShowChanceEffect (false);
				}
			}
		}
	}

	public void TurnCharacterEffectOff()
	{
		foreach (ClientPlayer player in members) {

			foreach (Character character in player.charsInstances) {
				if (null != character) {
					character.BigHead (false);
					character.BigRacket (false);
				}
			}
		}
	}

    public void TurnTriggerEffectOff()
    {
        foreach (ClientPlayer player in members)
        {

            foreach (Character character in player.charsInstances)
            {
                if (null != character)
                {
                    character.ShowTriggerEffect(false);
                }
            }
        }
    }

    public void TurnTriggerEffectOn()
    {
        foreach (ClientPlayer player in members)
        {

            foreach (Character character in player.charsInstances)
            {
                if (null != character)
                {
                    character.ShowTriggerEffect(true);
                }
            }
        }
    }

    public void TurnChargeEffectOff()
    {
        foreach (ClientPlayer player in members)
        {

            foreach (Character character in player.charsInstances)
            {
                if (null != character)
                {
                    character.ShowChargingEffect(false);
                }
            }
        }
    }

    public void TurnPerfectEffectOff()
    {
        foreach (ClientPlayer player in members)
        {

            foreach (Character character in player.charsInstances)
            {
                if (null != character)
                {
                    character.ShowPerfectHitEffect(false);
                }
            }
        }
    }


	#region	Helper
	/// <summary>
	/// Negates the side's integer value, so a side stored as 1 maps to -1.
	/// </summary>
	public static TEAM GetOther( TEAM pTeam )
	{
		return (TEAM)((int)pTeam * -1);
	}
	#endregion

	/// <summary>
	/// Clears the rally record after a point. The chance gauge drops to 0 only when it was full; a
	/// partial gauge carries over.
	/// </summary>
	public void ScoreResultCompleteInit()
	{
		ballSpeeds.Clear();
		balldirections.Clear();
		strokeCount = 0;
		damage = 0;
		chancePoint = isChance ? 0 : chancePoint;

        members.ForEach(x => x.ScoreResultCompleteInit());
    }

    /// <summary>
    /// Speed grows with accuracy and with ball_ratio_time and is clamped between the initial and
    /// maximum speed. It is stored only for a judgement above zero.
    /// </summary>
    public void ControlBallSpeed(float ball_ratio_time, JUDGEMENT judgement)
    {
        float accuracy = GetActivePlayer().GetAccuracy();
        float ball_speed = ballspeed_now;
        float constant_ball = GlobalVariable.constant_ball;
        float constant_time = GlobalVariable.constant_time;

        float tempSpeed = Mathf.Clamp(accuracy * constant_ball + ball_ratio_time * constant_time + GlobalVariable.ballInitialValue, GlobalVariable.ballInitialValue, GlobalVariable.absBallSpeedMax);

        if (judgement > 0)
        {
            ballSpeeds.Add(tempSpeed);
        }
    }

	/// <summary>
	/// Stores -1, 0 or 1 from the hit's side and timing, but only for a judgement above zero.
	/// </summary>
	public void ControlBallDirection(P_DIRECTION judge_direction, JUDGEMENT_TIME judge_time, JUDGEMENT judgement)
	{
		float balldirection = balldirection_now;
		float punishment = GetPositionValue (judge_direction, judge_time);

		if (judgement > 0)
			balldirections.Add (punishment);
	}

	/// <summary>
	/// Forehand gives LEFT for an early hit, RIGHT for a late one and CENTER otherwise; backhand
	/// swaps LEFT and RIGHT.
	/// </summary>
	public P_POSITION GetPosition(P_DIRECTION judge_direction, JUDGEMENT_TIME judge_time)
	{
		if (judge_direction == P_DIRECTION.FOREHAND)
		{
			return (judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.LEFT : judge_time == JUDGEMENT_TIME.AFTER ? P_POSITION.RIGHT : P_POSITION.CENTER);
		}
		else
		{
			return (judge_time == JUDGEMENT_TIME.BEFORE ? P_POSITION.RIGHT : judge_time == JUDGEMENT_TIME.AFTER ? P_POSITION.LEFT : P_POSITION.CENTER);
		}
	}

	/// <summary>
	/// Maps the position to a number: LEFT -1, CENTER 0, RIGHT 1. A late backhand gives LEFT, which
	/// is -1.
	/// </summary>
	public float GetPositionValue(P_DIRECTION judge_direction, JUDGEMENT_TIME judge_time)
	{
		P_POSITION position = GetPosition (judge_direction, judge_time);
		float value = (position == P_POSITION.CENTER ? 0 : position == P_POSITION.LEFT ? -1 : 1);
		return value;
	}
}
