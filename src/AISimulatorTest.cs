/*
 * Drives a test rally between two AI-controlled teams. Start loads a live event and prepares both
 * teams, then the OnGUI buttons step the rally. Each stroke fills an AIParam from the newest entry
 * of GameInstance.userAtackList and from both teams' state, and runs the attacking team's active
 * player simulator. The result is copied into a ReqUserAttack and passed to
 * GameInstance.Judgement, whose returned team is stored in _winningTeam.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISimulatorTest : MonoBehaviour
{
	public string live_id = "live_char_04";

	/// <summary>
	/// Cached team dictionary, indexed directly with TEAM.A and TEAM.B, so a missing entry throws
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<TEAM, Team> team;

	/// <summary>
	/// Gates the buttons: serve uses it as the serving team, and simulate runs only while it is
	/// TEAM.NONE. It starts as TEAM.A, so simulate is blocked until a serve runs, and team A serves
	/// first.
	/// </summary>
	TEAM _winningTeam = TEAM.A;

	void Start()
	{
		Singleton<GameInstance>.instance.SingleTonInit();

		Singleton<GameManager>.instance.SingleTonInit();

		Singleton<GameInstance>.instance.MyInfoInit();

		Singleton<GameInstance>.instance.userAtackList.Clear();

		Singleton<GameManager>.instance.GoLiveEvent(live_id, true);

		// Read only after GoLiveEvent has run, so the cache holds the dictionary that call leaves
		// on GameManager.
		team = Singleton<GameManager>.instance.team;

		foreach (KeyValuePair<TEAM, Team> pair in team)
		{
			pair.Value.ScoreResultCompleteInit();

			foreach (ClientPlayer player in pair.Value.members)
			{
				player.BuildCharacters(false);
			}
		}
	}

	public void OnGUI()
	{
		float width = 160f, heigth = 50f;
		if (GUILayout.Button("serve", GUILayout.Width(width), GUILayout.Height(heigth)))
		{
			foreach (KeyValuePair<TEAM, Team> pair in team)
			{
				// The serve is silently refused if any team has no active client player, because
				// Simulation dereferences that player's simulator.
				ClientPlayer player = pair.Value.GetActiveCPlayer();

				if (player == null)
					return;
			}

			foreach (KeyValuePair<TEAM, Team> pair in team)
			{
				pair.Value.ScoreResultCompleteInit();
			}

			Simulate(true);
		}

		if (GUILayout.Button("simulate", GUILayout.Width(width), GUILayout.Height(heigth)))
		{
			// Strokes run only while the last Judgement returned TEAM.NONE; any other value means
			// serve must be pressed next.
			if (_winningTeam != TEAM.NONE)
				return;

			Simulate(false);
		}
	}

	/// <summary>
	/// Requires team t to have an active client player.
	/// </summary>
	AIResult Simulation(AIParam param, TEAM t)
	{
		AIResult res = team[t].GetActiveCPlayer().simulator.GetAIInfo(param);

		return res;
	}

	void Simulate(bool isServe)
	{
		AIParam aiParam = new AIParam();

		Network.Protocols.ReqUserAttack attackInfo = new Network.Protocols.ReqUserAttack();
		attackInfo.seq = 0;

		// With an attack on record, the new stroke answers it: the last judgement, pattern and
		// direction go into aiParam, seq grows by one and the team flips, e.g. seq 3 by TEAM.A
		// gives seq 4 for TEAM.B.
		if (Singleton<GameInstance>.instance.userAtackList.Count > 0)
		{
			int lastIndex = Singleton<GameInstance>.instance.userAtackList.Count;

			Network.Protocols.ReqUserAttack lastAtkInfo = Singleton<GameInstance>.instance.userAtackList[lastIndex - 1];


			aiParam.otherTeamJudgement = lastAtkInfo.judge;
			aiParam.otherTeamPattern = lastAtkInfo.attack_pattern;
			aiParam.require_direction = lastAtkInfo.judge_direction;


			attackInfo.seq = lastAtkInfo.seq + 1;
			attackInfo.team = Team.GetOther(lastAtkInfo.team);
		}

		// A serve overrides both: the team in _winningTeam serves with seq 0.
		attackInfo.team = isServe ? _winningTeam : attackInfo.team;
		attackInfo.seq = isServe ? 0 : attackInfo.seq;

		AIParamSetting(attackInfo, aiParam);
		aiParam.isSimulate = false;

		// Must follow AIParamSetting, which picks skills and opponent stats from attackInfo.team
		// and seq.
		AIResult aiRes = Simulation(aiParam, attackInfo.team);

		attackInfo.judge = aiRes.judgement;
		attackInfo.judge_direction = aiRes.judge_direction;
		attackInfo.judge_time = aiRes.judge_time;
		attackInfo.isSkillIndex = aiRes.isSkillIndex;
		attackInfo.isLeaderSkillAttack = aiRes.isLeaderSkillAttack;
		attackInfo.ball_ratio = aiRes.ball_ratio;
		_winningTeam = Singleton<GameInstance>.instance.Judgement(attackInfo, Singleton<GameManager>.instance.team);
	}

	bool IsLeaderskillAttacked(Network.Protocols.ReqUserAttack attackCmd)
	{
		return (attackCmd.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST || attackCmd.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST) ? true : false;
	}

	/// <summary>
	/// Fills param for attackCmd.team from both teams' current state, and may also change that
	/// team's state.
	/// </summary>
	void AIParamSetting(Network.Protocols.ReqUserAttack attackCmd, AIParam param)
	{
		param.isMyRally = (team[TEAM.A].isChance && team[TEAM.B].isChance) ? true : false;

		ArrayUtil.ForEach(param.isMySkillEnable,
		(x) =>
		{
			x = false;
		});

		param.isMyChance = team[attackCmd.team].isChance;

		// A serve (seq 0) checks only the POWER and LEADER_SKILL_SMASHING slots; later strokes
		// check PERSONALITY, CHANCE, DEFENCE_1 and DEFENCE_FINNAL. A slot is written only if the
		// active character has a skill there, and is true when its chance_point_rate is at most
		// the team's chancePoint, e.g. rate 30 with 45 points gives true, and rate 50 gives false.
		if (attackCmd.seq == 0)
		{
			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.POWER].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.POWER];
				param.isMySkillEnable[(int)SKILL_TYPE.POWER] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}

			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.LEADER_SKILL_SMASHING].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.LEADER_SKILL_SMASHING];
				param.isMySkillEnable[(int)SKILL_TYPE.LEADER_SKILL_SMASHING] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}
		}
		else
		{
			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.PERSONALITY].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.PERSONALITY];
				param.isMySkillEnable[(int)SKILL_TYPE.PERSONALITY] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}

			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.CHANCE].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.CHANCE];
				param.isMySkillEnable[(int)SKILL_TYPE.CHANCE] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}

			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.DEFENCE_1].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.DEFENCE_1];
				param.isMySkillEnable[(int)SKILL_TYPE.DEFENCE_1] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}

			if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.DEFENCE_FINNAL].IsNull())
			{
				SkillEntry tempSkill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[(int)SKILL_TYPE.DEFENCE_FINNAL];
				param.isMySkillEnable[(int)SKILL_TYPE.DEFENCE_FINNAL] = (tempSkill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint) ? true : false;
			}
		}

		string skill_enable = string.Empty;
		int skillIndex = 0;

		ArrayUtil.ForEach(param.isMySkillEnable,
		(x) =>
		{
			skill_enable += ((SKILL_TYPE)skillIndex).ToString() + " : " + x + " ";
			skillIndex++;
		}
		);

		param.isMyServe = attackCmd.seq == 0;
		param.otherTeam_ballSpeed_avr = team[Team.GetOther(attackCmd.team)].ballspeed_avr;
		param.otherTeam_ballSpeed_now = team[Team.GetOther(attackCmd.team)].ballspeed_now;
		param.otherTeam_direction_avr = team[Team.GetOther(attackCmd.team)].balldirection_avr;
		param.otherTeam_direction_now = team[Team.GetOther(attackCmd.team)].balldirection_now;
		param.otherTeamScore = team[Team.GetOther(attackCmd.team)].teamScore;
		param.myStrokeCount = team[attackCmd.team].GetActivePlayer().judgementCnt.setCnt;

		// Every call with a leader-skill previous pattern adds one to the attacking team's
		// leaderSkillDefenceCount.
		if (IsLeaderskillAttacked(attackCmd))
		{
			team[attackCmd.team].leaderSkillDefenceCount += 1;
		}
	}
}
