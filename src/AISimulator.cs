/*
 * Decides how a computer-controlled side answers each incoming stroke: whether it returns the ball
 * and, if so, with what judgement, skill, ball ratio and direction timing. Init registers every
 * State in two state machines, one for defense and one for offense, and each state's callback
 * rebuilds weighted neuron groups from level data and copies correction constants into the
 * current_ fields. GetAIInfo draws a percentage from a Gaussian generator, maps the opponent's
 * pattern to a defense state, and compares the draw with the neuron matching the opponent's
 * judgement. If that check passes, it picks an offense state and walks cumulative weights to
 * choose the judgement, skill and position. Init must run before GetAIInfo, and the groups and
 * current_ fields persist between calls until a state change rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AISimulator {
	/// <summary>
	/// Values from Cornor_Serve onward use the second set of level data, because Init compares each
	/// state's integer value with Cornor_Serve; the Cornor entries must therefore stay after the
	/// plain ones.
	/// </summary>
	public enum State{
		None,
		Serve, 				//1.게임 서브
		ServeSkill, 		//2.스킬 서브
		Normal, 			//3.일반 상황
		NormalSkill,		//4.일반 스킬 
		Chance, 			//5.찬스볼
		ChanceSkill, 		//6.찬스 스킬
		LeaderSkill, 		//7.리더 스킬 
		PowerRally,			//8.파워랠리
		Cornor_Serve, 		//9.영웅 서브
		Cornor_ServeSkill, 	//10.영웅 스킬 서브
		Cornor_Normal, 		//11.영웅 일반 상황
		Cornor_NormalSkill, //12.영웅 일반 스킬
		Cornor_Chance, 		//13.영웅 찬스볼
		Cornor_LeaderSkill, //14.영웅 리더 스킬
		Cornor_PowerRally,	//15.영웅 파워랠리
	}

	//환경변수
	float conor_per;

	//이동변수
	float current_offense_perfect_per;
	/// <summary>
	/// These current_ values are written by InitOffenseValue or InitDefenseValue when a state is
	/// entered, and read by GetAIInfo and its helpers until the next state change; a null info
	/// leaves the previous values in place.
	/// </summary>
	float current_offense_ballspeed_minus_rev;
	float current_offense_direction_rev;
	float current_deffense_ballspeed_minus_rev;
	float current_deffense_direction_rev;
	float current_deffense_smash_rev;
	/// <summary>
	/// Base for result.ball_ratio, taken from the offense info's time field before the rev2
	/// correction and the 0 to 1 clamp.
	/// </summary>
	float current_ball_ratio;
	/// <summary>
	/// Starting CENTER weight in percent for the direction draw; LEFT and RIGHT split the
	/// remainder.
	/// </summary>
	float current_direction_center_per;

	/// <summary>
	/// Replaced with globally configured parameters whenever a call arrives with myStrokeCount 0,
	/// so each rally restarts the generator.
	/// </summary>
	GaussianRandom random = new GaussianRandom();
	EAFSMMaker OffenseAI = new EAFSMMaker();
	EAFSMMaker DefenseAI = new EAFSMMaker();
	/// <summary>
	/// The groups below take neurons from this pool and hand them back before clearing. Together
	/// they hold at most 18 neurons at once: 4 judge, 3 active, 4 select, 3 direction and 4
	/// defense.
	/// </summary>
	NeuronPool pool = new NeuronPool (50);

	/// <summary>
	/// Id of the neuron that only the LeaderSkill offense states add to the active group;
	/// OffenseSkillSelectGroup looks it up by this string.
	/// </summary>
	string leaderSkill_id = "leader_skill";

	//공격 체계 변수
	List<Neuron> offense_JudgeGroup = new List<Neuron>();
	/// <summary>
	/// Holds one chance per skill for whether a skill is used at all, matched by forehand or
	/// backhand id.
	/// </summary>
	List<Neuron> offense_skillActiveGroup = new List<Neuron>();
	/// <summary>
	/// Cumulative weights for choosing which skill is used once the active group has allowed one.
	/// </summary>
	List<Neuron> offense_skillSelectGroup = new List<Neuron>();
	/// <summary>
	/// Rebuilt on every offensive call with CENTER, LEFT and RIGHT weights that add up to 100.
	/// </summary>
	List<Neuron> offense_directionSelectGroup = new List<Neuron>();

	//방어 체계 변수
	List<Neuron> defenseGroup = new List<Neuron>();

	public AISimulator(){}

	/// <summary>
	/// Call this before GetAIInfo, and again to reset: it clears both machines, so every state and
	/// callback is registered anew with the given data.
	/// </summary>
	public void Init(Data_Offense_levelInfo offenseInfo, Data_Defense_levelInfo defenseInfo,
		Data_Offense_levelInfo _cornor_offenseInfo, Data_Defense_levelInfo _cornor_defenseInfo, float _conor_per = 0f){
		this.conor_per = _conor_per;

		// The groups still hold neurons from earlier calls, so only the pool is refreshed here.
		pool.ReGenerate ();

		OffenseAI.Clear ();
		// Registers every value except None. The callback reads the machine's current state
		// instead of s, because C# shares one for-loop variable across all closures, so s would
		// hold the value left after the loop.
		for (State s = State.Serve; s <= State.Cornor_PowerRally; s++) {
			OffenseAI.FSMAddState<State> (s, () => {
				State curState = OffenseAI.GetCurrentState<State>();
				// Cornor states use the Cornor level data, for example Cornor_Chance (12) >=
				// Cornor_Serve (9); Chance (5) uses offenseInfo.
				Data_Offense_levelInfo nowlevelInfo = (int)curState >= (int)State.Cornor_Serve ? _cornor_offenseInfo : offenseInfo;
				InitOffenseValue(curState, nowlevelInfo);
			}, null);
		}

		DefenseAI.Clear ();
		for (State s = State.Serve; s <= State.Cornor_PowerRally; s++) {
			DefenseAI.FSMAddState<State> (s, () => {
				State curState = DefenseAI.GetCurrentState<State>();
				Data_Defense_levelInfo nowlevelInfo = (int)curState >= (int)State.Cornor_Serve ? _cornor_defenseInfo : defenseInfo;
				InitDefenseValue(curState, nowlevelInfo);
			}, null);
		}
	}

	/// <summary>
	/// Only the judgement, skill, ball ratio, direction timing and leader-skill fields of result
	/// are filled here. A return that fails the defense check comes back with FAIL, skill index -1
	/// and ball_ratio 0.
	/// </summary>
	public AIResult GetAIInfo(AIParam param){
		AIResult result = new AIResult ();
			
		// The first stroke of a rally resets the generator, and later strokes keep drawing from
		// the same instance.
		if (param.myStrokeCount == 0) {
			double gaussian_mu = GlobalVariable.gaussian_mu;
			double gaussian_sigma = GlobalVariable.gaussian_sigma;
			int gaussian_count = GlobalVariable.gaussian_count;
			random = new GaussianRandom(gaussian_mu, gaussian_sigma, gaussian_count);
		}
			
		// Scaled to a percentage: a draw of 501 becomes 500, then 50.0. The one draw is reused for
		// the Cornor choice, the defense check, the offense judgement and the skill decisions.
		int randomValue = random.Next().Value - 1;
		float probability = randomValue / 10f;

		// In simulation the draw is pinned at 0, so every "probability <= weight" test below
		// passes whenever the weight is not negative.
		probability = param.isSimulate ? 0 : probability;

		// With the default conor_per of 0, judge_go is 0, so the Cornor states are used only when
		// probability is below zero.
		float judge_go = param.otherTeamScore * conor_per;
		bool isSameTeamHit = probability < judge_go ? true : false;
		State isSameTeamState = isSameTeamHit ? State.Cornor_Normal : State.Normal;
		// Opponent patterns grouped for the defense chain below. CHANCE_SECOND is absent here and
		// ends in the final else unless a skill flag sends it to NormalSkill.
		bool isZeroChance = param.otherTeamPattern == ATTACK_PATTERN.CHANCE_FIRST ||
			param.otherTeamPattern == ATTACK_PATTERN.CHANCE_THIRD ||
			param.otherTeamPattern == ATTACK_PATTERN.LEADER_SKILL_THIRD ?
			true : false;
		bool isZeroLeader = 
			param.otherTeamPattern == ATTACK_PATTERN.LEADER_SKILL_FIRST ||
			param.otherTeamPattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST ?
			true : false;




		// Order matters: SERVE and NORMAL are split by the skill flag first, then chance patterns,
		// rally and leader-skill patterns follow. Any remaining pattern becomes NormalSkill with a
		// skill, or Normal without one.
		if (param.otherTeamPattern == ATTACK_PATTERN.SERVE && param.isOtherTeamSkill) {
			isSameTeamState = isSameTeamHit ? State.Cornor_ServeSkill: State.ServeSkill;
		} else if (param.otherTeamPattern == ATTACK_PATTERN.SERVE) {
			isSameTeamState = isSameTeamHit ? State.Cornor_Serve : State.Serve;
		} else if (param.otherTeamPattern == ATTACK_PATTERN.NORMAL && param.isOtherTeamSkill) {
			isSameTeamState = isSameTeamHit ? State.Cornor_NormalSkill : State.NormalSkill;
		} else if (param.otherTeamPattern == ATTACK_PATTERN.NORMAL) {
			isSameTeamState = isSameTeamHit ? State.Cornor_Normal : State.Normal;
		} else if (isZeroChance) {
			isSameTeamState = isSameTeamHit ? State.Cornor_Chance : State.Chance;
		} else if (param.otherTeamPattern == ATTACK_PATTERN.RALLY) {
			isSameTeamState = isSameTeamHit ? State.Cornor_PowerRally : State.PowerRally;
		} else if (isZeroLeader) {
			isSameTeamState = isSameTeamHit ? State.Cornor_LeaderSkill : State.LeaderSkill;
		} else if (!isZeroChance && param.isOtherTeamSkill) {
			isSameTeamState = isSameTeamHit ? State.Cornor_NormalSkill : State.NormalSkill;
		} else {
			isSameTeamState = isSameTeamHit ? State.Cornor_Normal : State.Normal;
		} 


			
		// Only these two third-hit patterns add the defense smash correction (rev3).
		bool isthirdChance = param.otherTeamPattern == ATTACK_PATTERN.LEADER_SKILL_THIRD ||
			param.otherTeamPattern == ATTACK_PATTERN.CHANCE_THIRD ?
			true : false;


		
		// The transition and Update run only when the state changes. Repeated strokes in the same
		// state keep the defense group and its neurons as they were last built.
		if (DefenseAI.GetCurrentState<State> () != isSameTeamState) {
			DefenseAI.TransitionFSMCommand<State> (isSameTeamState);
			DefenseAI.Update ();
		}


		// Worked through CalculateRev2 with the defense constants; rev2 is a small signed
		// fraction, scaled by 100 below.
		float rev2_deffense = CalculateRev2(param, current_deffense_ballspeed_minus_rev, current_deffense_direction_rev);
		// Leader-skill defense ignores the speed and direction correction, though the smash
		// correction can still apply.
		rev2_deffense = isSameTeamState == State.Cornor_LeaderSkill || isSameTeamState == State.LeaderSkill ? 0 : rev2_deffense;
		float rev3_deffense = isthirdChance ? current_deffense_smash_rev : 0;

		// Every call passes the stroke count and combined correction to each defense neuron before
		// the lookup that follows.
		defenseGroup.ForEach (x => x.ModifyWeight (param.myStrokeCount, (rev2_deffense * 100) + rev3_deffense));
		// Matches the opponent's judgement by its enum name. In Serve states only a BAD neuron
		// exists, so any other judgement finds nothing and the return fails unless this side
		// serves.
		Neuron deffenseParam = defenseGroup.Find (x => x.id == param.otherTeamJudgement.ToString());
		// Defaults for a failed return; judge_direction is set to DEFAULT and then immediately
		// overwritten with the required direction.
		result.judgement = JUDGEMENT.FAIL;
		result.judge_direction = P_DIRECTION.DEFAULT;
		result.judge_time = JUDGEMENT_TIME.PERFECT;
		result.isSkillIndex = -1;
		result.isLeaderSkillAttack = false;
		result.ball_ratio = 0;
		result.judge_direction = param.require_direction;

		bool go_offense = false;
		// A missing neuron leaves go_offense false. For example, a GOOD judgement against a
		// PowerRally group, which only has PERFECT and GREAT, finds nothing.
		if (deffenseParam != null) {
			go_offense = probability <= deffenseParam.GetWeight () ? true : false;

		}
		// Serving skips the defense check entirely.
		go_offense = param.isMyServe ? true : go_offense;

			
		if (go_offense) {
					
			State state = isSameTeamHit ? State.Cornor_Normal : State.Normal;

			bool tmpChance = param.isMyChance;
			// && binds tighter than ||, so this is true for CHANCE_SECOND from the opponent, or
			// for a NORMAL pattern while isMyChance is set. The else-if chain below turns either
			// case into the LeaderSkill state.
			bool tmpNormal = tmpChance && param.otherTeamPattern == ATTACK_PATTERN.NORMAL || param.otherTeamPattern == ATTACK_PATTERN.CHANCE_SECOND ?  true : false;
			if (param.isMyServe) {
				state = isSameTeamHit ? State.Cornor_Serve : State.Serve;
			} else if(tmpNormal){
				state = isSameTeamHit ? State.Cornor_LeaderSkill : State.LeaderSkill;
			} else if (param.isMyRally) {
				state = isSameTeamHit ? State.Cornor_PowerRally : State.PowerRally;
			} else if (param.isMyChance) {
				state = isSameTeamHit ? State.Cornor_Chance : State.Chance;
			} else {
				state = isSameTeamHit ? State.Cornor_Normal : State.Normal;
			}

			// Offense only ever enters Serve, LeaderSkill, PowerRally, Chance or Normal (or their
			// Cornor forms). The Skill states have no case in InitOffenseValue and would leave the
			// groups empty.
			if (OffenseAI.GetCurrentState<State> () != state) {
				OffenseAI.TransitionFSMCommand<State> (state);
				OffenseAI.Update ();
			}

			// Uses the offense constants; the same value corrects the judgement, the skill chance,
			// the ball ratio and the centre weight.
			float rev2_offense = CalculateRev2(param, current_offense_ballspeed_minus_rev, current_offense_direction_rev);


			OffenseJudgeGroup(probability, (rev2_offense * 100), param.isMyServe, param.isSimulate, result);
			// Active-group neurons receive stroke count 0 and the scaled correction before the
			// skill draw.
			offense_skillActiveGroup.ForEach (x => x.ModifyWeight (0, (rev2_offense * 100)));
			// Must run after OffenseJudgeGroup, which has already drawn a second Gaussian value,
			// and reuses the first draw held in probability.
			OffenseSkillSelectGroup (probability, param.require_direction, param.isMySkillEnable, param.isSimulate, result);
			// For example, a time of 0.8 with rev2 -0.15 gives 0.65. The result is rounded to 4
			// places and clamped to the 0 to 1 range.
			result.ball_ratio = current_ball_ratio + rev2_offense;
			result.ball_ratio = (float)Math.Round(result.ball_ratio, 4, MidpointRounding.AwayFromZero);
			result.ball_ratio = Math.Max (result.ball_ratio, 0);
			result.ball_ratio = Math.Min (result.ball_ratio, 1);

			// Neurons from the previous call go back to the pool before three new ones are
			// created.
			offense_directionSelectGroup.ForEach (x => pool.FreeNeuron (x));
			offense_directionSelectGroup.Clear ();

			
			// A negative rev2 raises the centre share. With a base of 50 and rev2 -0.1 the centre
			// gets 60, and LEFT and RIGHT get 20 each.
			float direction_center_per = current_direction_center_per + -1 * rev2_offense * 100;
			direction_center_per = Math.Max (direction_center_per, 0);
			direction_center_per = Math.Min (direction_center_per, 100);
			offense_directionSelectGroup.Add(pool.CreateNeuron(P_POSITION.CENTER.ToString(), direction_center_per, 0));
			offense_directionSelectGroup.Add(pool.CreateNeuron(P_POSITION.LEFT.ToString(), ((100 - direction_center_per) * 0.5f), 0));
			offense_directionSelectGroup.Add(pool.CreateNeuron(P_POSITION.RIGHT.ToString(), ((100 - direction_center_per) * 0.5f), 0));

			// A separate generator seeded from a fresh Guid hash gives a uniform 0.0 to 99.9 for
			// direction, independent of the Gaussian draws.
			System.Random dirRand = new System.Random (Guid.NewGuid().GetHashCode ());
			int rand = dirRand.Next (0, 1000);
			float dir_probability = rand / 10f;

			// In simulation 0 selects the first entry, CENTER, even when its weight is 0, because
			// the test is <=.
			dir_probability = param.isSimulate ? 0 : dir_probability;
			OffenseDirectionGroup(dir_probability, result);


		}


		return result;
	}
				

	/// <summary>
	/// Both constants are clamped to 0 to 1.5. The result is negative when the ball is faster than
	/// average or its direction deviates, and positive when it is slower. For example, average
	/// speed 10 against a current 12 with constant 1 gives 2*0.25=0.5; direction 30 against 40 with
	/// constant 1 gives 0.5; rev2 is -1.0.
	/// </summary>
	float CalculateRev2(AIParam param, float ballspeed_minus_rev, float direction_rev){
		ballspeed_minus_rev = Math.Max(ballspeed_minus_rev, 0);
		ballspeed_minus_rev = Math.Min(ballspeed_minus_rev, 1.5f);
		direction_rev = Math.Max(direction_rev, 0);
		direction_rev = Math.Min(direction_rev, 1.5f);

		float otherTeam_ball_speed_weight = 0.25f * ballspeed_minus_rev;
		float otherTeam_ball_speed_CounterWeight = -0.1f;
		float otherTeam_ball_direction_weight = 0.05f * direction_rev;
		float sp1 = param.otherTeam_ballSpeed_avr - param.otherTeam_ballSpeed_now;
		// A ball at or below its average speed uses the fixed -0.1 weight. For example, average 12
		// against a current 10 gives -0.2, so rev2 becomes +0.2 when the direction matches.
		float weight = sp1 >= 0 ?otherTeam_ball_speed_CounterWeight: otherTeam_ball_speed_weight;
		sp1 = Math.Abs(param.otherTeam_ballSpeed_avr - param.otherTeam_ballSpeed_now);
		float sp1_w1 = sp1 * weight;
		sp1_w1 = (float)System.Math.Round (sp1_w1, 4, System.MidpointRounding.AwayFromZero);

		// The direction deviation only ever adds a penalty, since its absolute value is taken.
		float sp2 = Math.Abs((param.otherTeam_direction_avr - param.otherTeam_direction_now) * otherTeam_ball_direction_weight);
		float rev2 = -1 * (sp1_w1 + sp2);
		return rev2;
	}

	/// <summary>
	/// Walks the judge group in order BAD, GOOD, GREAT, PERFECT, adding each weight (clamped to 0
	/// to 100) and taking the first entry whose running sum reaches probability. If none reaches
	/// it, judgement stays FAIL.
	/// </summary>
	void OffenseJudgeGroup(float probability, float rev2, bool isServe, bool isSimulate, AIResult result){
		float weightSum = 0;
		for(int i=0; i<offense_JudgeGroup.Count; i++){
			weightSum += offense_JudgeGroup [i].GetWeight ();
			weightSum = Math.Max (weightSum, 0);
			weightSum = Math.Min (weightSum, 100f);
			// For example, weights 20/30/30/20 with probability 55 give sums 20, then 50, then 80,
			// so GREAT is chosen.
			if (probability <= weightSum) {
				result.judgement = (JUDGEMENT)System.Enum.Parse (typeof(JUDGEMENT), offense_JudgeGroup [i].id);
				break;
			}
		}

		// Serves keep the first pick. The Serve group has a single BAD neuron created at 100, so a
		// serve gets BAD.
		if (!isServe) {
			int randomValue = random.Next().Value - 1;
			float probability2 = randomValue / 10f;
			probability2 = isSimulate ? 0 : probability2;

			// rev2 arrives already multiplied by 100. For example, perfect 40 gives 10; adding -5
			// leaves 5, which shifts the judgement up one step when the second draw is 5 or less.
			float numberSum = (current_offense_perfect_per * 0.25f) + rev2;
			bool upper = numberSum > 0 ? true : false;
			float calc = Math.Abs(numberSum);
			calc = Math.Max(calc, 0);
			calc = Math.Min(calc, 100f);		
			// In simulation probability2 is 0, so the shift always happens. A numberSum of exactly
			// 0 counts as not upper and moves the judgement down.
			if(calc >= probability2){
				JUDGEMENT judge3 = result.judgement;
				// Relies on the judgements stepping by one integer from BAD up to PERFECT; the
				// clamp keeps the result inside that span.
				judge3 = (JUDGEMENT)(upper ? (int)judge3+1 : (int)judge3-1);
				judge3 = (JUDGEMENT)Math.Max((int)judge3, (int)JUDGEMENT.BAD);
				judge3 = (JUDGEMENT)Math.Min((int)judge3, (int)JUDGEMENT.PERFECT);
				result.judgement= judge3;
			}
		}
			
	}

	/// <summary>
	/// Takes the first position whose cumulative weight reaches the draw and converts it, together
	/// with the required direction, into a timing. If none matches, judge_time stays PERFECT.
	/// </summary>
	void OffenseDirectionGroup(float probability, AIResult result){
		float weightSum = 0;
		for(int i=0; i<offense_directionSelectGroup.Count; i++){
			weightSum += offense_directionSelectGroup [i].GetWeight ();
			if (probability <= weightSum) {
				P_POSITION p = (P_POSITION)System.Enum.Parse (typeof(P_POSITION), offense_directionSelectGroup [i].id);
				JUDGEMENT_TIME d = GameUtil.GetJudgeTime (p, result.judge_direction);
				result.judge_time = d;
				break;
			}
		}
	}

	/// <summary>
	/// The leader skill is checked first; otherwise a single forehand or backhand active neuron
	/// gates NormalSkillUse. Any direction other than FOREHAND is treated as backhand.
	/// </summary>
	void OffenseSkillSelectGroup(float probability, P_DIRECTION pDirection, bool[] isMyskillEnables, bool isSimulate, AIResult result){

		// Found only in LeaderSkill states; elsewhere it is null and the leader attack is never
		// set.
		Neuron isLeaderSkill = offense_skillActiveGroup.Find (x => x.id == leaderSkill_id);
		probability = isSimulate ? 0 : probability;
		
		if (isLeaderSkill != null && probability <= isLeaderSkill.GetWeight ()) {
			result.isLeaderSkillAttack = true;
		}

		if (!result.isLeaderSkillAttack) {
			// Find returns the first match. The group holds at most one entry per hand, a SERVE id
			// in Serve states or NORMAL01 otherwise.
			Neuron temp = offense_skillActiveGroup.Find (x => {
				bool temp2 = false;
				if(pDirection == P_DIRECTION.FOREHAND){
					temp2 = (x.id.Equals (SKILL_TYPE.FOREHAND_SERVE.ToString ()) || x.id.Equals (SKILL_TYPE.FOREHAND_NORMAL01.ToString ()));
				}
				else{
					temp2 = (x.id.Equals (SKILL_TYPE.BACKHAND_SERVE.ToString ()) || x.id.Equals (SKILL_TYPE.BACKHAND_NORMAL01.ToString ()));
				}
				return temp2;
			});
			bool isSkill = false;
			if (temp != null && probability <= temp.GetWeight ()) {
				isSkill = true;
			}

			// The same probability value is passed on, so the skill choice uses the draw that
			// already passed this gate.
			if (isSkill) {
				NormalSkillUse (pDirection, isMyskillEnables, probability, result);
			}
		}
	}


	/// <summary>
	/// Filters the select group to the hand's entries, keeping their order, and walks their clamped
	/// cumulative weights. A skill that passes but is disabled is skipped in favour of later
	/// entries, and with no match isSkillIndex stays -1.
	/// </summary>
	void NormalSkillUse(P_DIRECTION pDirection, bool[] isMyskillEnables, float probability, AIResult result){
			
			
		float weightSum = 0;
		// For example, with ns1_per 30 and probability 50, NORMAL01 sums to 30 and misses, then
		// NORMAL02 brings the sum to 100 and is taken if enabled. In Serve states a backhand has
		// only BACKHAND_SERVE at ss1_per to choose from.
		List<Neuron> tempSelectGroup = offense_skillSelectGroup.FindAll (x => {
			bool temp2 = false;
			if(pDirection == P_DIRECTION.FOREHAND){
				temp2 = (x.id.Equals (SKILL_TYPE.FOREHAND_SERVE.ToString ()) || 
							x.id.Equals (SKILL_TYPE.FOREHAND_NORMAL01.ToString ()) ||
							x.id.Equals (SKILL_TYPE.FOREHAND_NORMAL02.ToString ()));
			}else{
				temp2 = (x.id.Equals (SKILL_TYPE.BACKHAND_SERVE.ToString ()) || 
							x.id.Equals (SKILL_TYPE.BACKHAND_NORMAL01.ToString ()) ||
							x.id.Equals (SKILL_TYPE.BACKHAND_NORMAL02.ToString ()));
			}
			return temp2;
		});
		for(int i=0; i<tempSelectGroup.Count; i++){
			weightSum += tempSelectGroup [i].GetWeight ();
			weightSum = Math.Max (weightSum, 0);
			weightSum = Math.Min (weightSum, 100f);
			// Parsed ignoring case, and the enum's integer value is used as the index into
			// isMyskillEnables, so that array must cover every SKILL_TYPE it is indexed with.
			SKILL_TYPE temp = (SKILL_TYPE)System.Enum.Parse (typeof(SKILL_TYPE), tempSelectGroup[i].id, true);
			bool isMySkillEnable = isMyskillEnables[(int)temp];
			if (probability <= weightSum && isMySkillEnable) {
				result.isSkillIndex = (int)temp;
				break;
			}
		}

	}

	/// <summary>
	/// Runs through the offense state callback, which passes the current state and its level data.
	/// The lists are emptied first, so a null info or an unlisted state leaves all three empty.
	/// </summary>
	public void InitOffenseValue(State s, Data_Offense_levelInfo offenseInfo){
		
		// Neurons are returned to the pool before Clear, otherwise the pool would lose them.
		offense_JudgeGroup.ForEach(x => pool.FreeNeuron(x));
		offense_skillActiveGroup.ForEach(x => pool.FreeNeuron(x));
		offense_skillSelectGroup.ForEach(x => pool.FreeNeuron(x));

		offense_JudgeGroup.Clear();
		offense_skillActiveGroup.Clear();
		offense_skillSelectGroup.Clear();

		if (offenseInfo != null) {
			current_ball_ratio = offenseInfo.time;
			current_direction_center_per = offenseInfo.direction_center_per;
			current_offense_ballspeed_minus_rev = offenseInfo.const_ballspeed_minus_rev;
			current_offense_direction_rev = offenseInfo.const_direction_rev;
	
		
			switch (s) {

			// A serve judgement is always BAD at 100 here. Each hand's active skill chance is
			// ss_per; for the chosen skill, backhand uses ss1_per and forehand is fixed at 100.
			case State.Serve:
			case State.Cornor_Serve:
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), 100, 0));				
				current_offense_perfect_per = offenseInfo.normal_perfect;
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_SERVE.ToString (), offenseInfo.ss_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_SERVE.ToString (), offenseInfo.ss_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_SERVE.ToString (), offenseInfo.ss1_per, 0));
				// Weight 100 makes each NORMAL02 entry, and the forehand serve, the catch-all once
				// the cumulative sum clamps at 100.
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_SERVE.ToString (), 100, 0));
				break;
			case State.Normal:
			case State.Cornor_Normal:
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), offenseInfo.normal_bad, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), offenseInfo.normal_good, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), offenseInfo.normal_great, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), offenseInfo.normal_perfect, 0));
				current_offense_perfect_per = offenseInfo.normal_perfect;
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL02.ToString (), 100, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL02.ToString (), 100, 0));
				break;
			case State.Chance:
			case State.Cornor_Chance:
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), offenseInfo.chance_bad, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), offenseInfo.chance_good, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), offenseInfo.chance_great, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), offenseInfo.chance_perfect, 0));
				current_offense_perfect_per = offenseInfo.chance_perfect;
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL02.ToString (), 100, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL02.ToString (), 100, 0));
				break;
			case State.PowerRally:
			case State.Cornor_PowerRally:
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), offenseInfo.powerrally_bad, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), offenseInfo.powerrally_good, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), offenseInfo.powerrally_great, 0));
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), offenseInfo.powerrally_perfect, 0));
				current_offense_perfect_per = offenseInfo.powerrally_perfect;
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL02.ToString (), 100, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL02.ToString (), 100, 0));
				break;
			// Leader-skill offense has a single PERFECT judgement, borrows chance_perfect for the
			// later shift, and puts leaderSkill_id ahead of the two NORMAL01 gates.
			case State.LeaderSkill:
			case State.Cornor_LeaderSkill:
				offense_JudgeGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), 100, 0));
				current_offense_perfect_per = offenseInfo.chance_perfect;
				offense_skillActiveGroup.Add (pool.CreateNeuron(leaderSkill_id, offenseInfo.leaderskll_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillActiveGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.FOREHAND_NORMAL02.ToString (), 100, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL01.ToString (), offenseInfo.ns1_per, 0));
				offense_skillSelectGroup.Add (pool.CreateNeuron(SKILL_TYPE.BACKHAND_NORMAL02.ToString (), 100, 0));
				break;
			}
		}
	}

	/// <summary>
	/// Builds the defense group for state s from the defense data, after returning the old neurons
	/// to the pool. A null info or a Skill-less unlisted state leaves the group empty, so every
	/// non-serving return then fails.
	/// </summary>
	public void InitDefenseValue(State s, Data_Defense_levelInfo defenseInfo){

		defenseGroup.ForEach(x => pool.FreeNeuron(x));

		defenseGroup.Clear();

		if (defenseInfo != null) {
			
			current_deffense_ballspeed_minus_rev = defenseInfo.const_ballspeed_minus_rev;
			current_deffense_direction_rev = defenseInfo.const_direction_rev;
			current_deffense_smash_rev = defenseInfo.smash_rev;

			switch (s) {

			// Serve states take only a BAD neuron, and pass 0 as the third argument where the
			// other states pass a stroke value.
			case State.Serve:
			case State.Cornor_Serve:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), defenseInfo.serve_per, 0));
				break;
			case State.ServeSkill:
			case State.Cornor_ServeSkill:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), defenseInfo.ss_per, 0));
				break;
			case State.Normal:
			case State.Cornor_Normal:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), defenseInfo.bad_per, defenseInfo.bad_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), defenseInfo.good_per, defenseInfo.good_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), defenseInfo.great_per, defenseInfo.great_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (),defenseInfo.perfect_per, defenseInfo.perfect_stroke_rev));
				break;
			case State.Chance:
			case State.Cornor_Chance:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), defenseInfo.chance_bad_per, defenseInfo.chance_bad_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), defenseInfo.chance_good_per, defenseInfo.chance_good_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), defenseInfo.chance_great_per, defenseInfo.chance_great_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), defenseInfo.chance_perfect_per, defenseInfo.chance_perfect_stroke_rev));
				break;
			case State.NormalSkill:
			case State.Cornor_NormalSkill:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.BAD.ToString (), defenseInfo.ns_bad_per, defenseInfo.ns_bad_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GOOD.ToString (), defenseInfo.ns_good_per, defenseInfo.ns_good_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), defenseInfo.ns_great_per, defenseInfo.ns_great_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (),defenseInfo.ns_perfect_per, defenseInfo.ns_perfect_stroke_rev));
				break;
			// PERFECT and GREAT share one weight and stroke value, so both judgements face the
			// same threshold.
			case State.PowerRally:
			case State.Cornor_PowerRally:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), defenseInfo.powerrally_per, defenseInfo.powerrally_stroke_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), defenseInfo.powerrally_per, defenseInfo.powerrally_stroke_rev));
				break;
			case State.LeaderSkill:
			case State.Cornor_LeaderSkill:
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.PERFECT.ToString (), defenseInfo.leaderskll_per, defenseInfo.leaderskll_rev));
				defenseGroup.Add (pool.CreateNeuron(JUDGEMENT.GREAT.ToString (), defenseInfo.leaderskll_per, defenseInfo.leaderskll_rev));
				break;

			}
		}

	}
}
