/*
 * Plays an attack animation and ball flight for one test character, chosen from dropdowns. Start
 * spawns the character under its team's anchor, sets up the camera and skill ball, subscribes to
 * ball timing events and fills three dropdowns from enum ranges. PlayAttack parses the selections
 * back into enums and starts the swing and ball. When the ball reports TIME2LATE with the loop
 * toggle on, the attack replays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackTest : MonoBehaviour
{

	public string player = "yuna";

	/// <summary>
	/// NonSerialized keeps this field out of the inspector, so the inspector cannot change it from
	/// TEAM.B.
	/// </summary>
	[System.NonSerialized]
	public TEAM battleTeam = TEAM.B;

	public Dropdown dropAttack;

	public Dropdown dropJudge;

	public Dropdown dropJudge_fail;

	public Button btnPlay;

	public Toggle isPauseWhenPlay;

	public Toggle isLoop;

	TableTemplate _table;

	BallManager _ballMgr;

	CameraMamanger _cameraMgr;

	Character _testChar;

	Camera _mainCam;

	bool _isPlaying;

	/// <summary>
	/// Fixed speed and ratio passed on every PlayAttack call.
	/// </summary>
	float _ballSpeed = 1.0f;

	float ballRatio = 0.1f;

	void Start()
	{
		Singleton<GameInstance>.instance.SingleTonInit();

		_table = GameObject.FindObjectOfType<TableTemplate>();

		_ballMgr = GameObject.FindObjectOfType<BallManager>();
		_cameraMgr = GameObject.FindObjectOfType<CameraMamanger>();

		CharacterInfo info = GameManager.GetRandomCharacterInfo(player);

		_testChar = Character.Create(null);

		_testChar.level = info.grade;
		_testChar.SetCostume(info.char_id, info.costume_head, info.costume_body);
		_testChar.SetRacket(info.racket_id);

		// The character sits on the left character anchor of battleTeam, with its local transform
		// reset.
		_testChar.transform.SetParent(battleTeam == TEAM.A ? _table.A_Left_Char : _table.B_Left_Char);
		_testChar.transform.localScale = Vector3.one;
		_testChar.transform.localPosition = Vector3.zero;
		_testChar.transform.localRotation = Quaternion.identity;

		_cameraMgr.SetBattlePosition(battleTeam);

		_ballMgr.SetSkillBall(info.char_id);

		// Ball timing events drive _isPlaying and looping through OnBallTimingChange.
		_ballMgr.onTimingChange = this.OnBallTimingChange;

		_mainCam = _cameraMgr.GetComponent<Camera>();


		_testChar.SetState(CharacterBase.STATE.IDLE);

		dropAttack.options.Clear();
		int defaultAttackIdx = -1;
		// Each dropdown is filled by stepping an enum from its first to its last listed value
		// inclusive, with ToString names. The default index is the position where the named value
		// was added, e.g. RALLY for attacks.
		for (ATTACK_PATTERN atkVal = ATTACK_PATTERN.SERVE; atkVal <= ATTACK_PATTERN.LEADER_SKILL_SMASHING_RALLY; ++atkVal)
		{
			dropAttack.options.Add(new Dropdown.OptionData(atkVal.ToString()));

			if (atkVal == ATTACK_PATTERN.RALLY)
				defaultAttackIdx = dropAttack.options.Count - 1;
		}

		OnAttackChange(defaultAttackIdx);

		dropJudge.options.Clear();
		int defalutJudgementIdx = -1;
		for (JUDGEMENT judgeValue = JUDGEMENT.FAIL; judgeValue <= JUDGEMENT.PERFECT_BONUS; ++judgeValue)
		{
			dropJudge.options.Add(new Dropdown.OptionData(judgeValue.ToString()));

			if (judgeValue == JUDGEMENT.PERFECT)
				defalutJudgementIdx = dropJudge.options.Count - 1;
		}

		OnJudgeChange(defalutJudgementIdx);

		dropJudge_fail.options.Clear();
		int defalutJudgeTimingIdx = -1;
		for (JUDGEMENT_FAIL judgeFailValue = JUDGEMENT_FAIL.BEFORE; judgeFailValue <= JUDGEMENT_FAIL.INSIDE; ++judgeFailValue)
		{
			dropJudge_fail.options.Add(new Dropdown.OptionData(judgeFailValue.ToString()));

			if (judgeFailValue == JUDGEMENT_FAIL.LATE)
				defalutJudgeTimingIdx = dropJudge_fail.options.Count - 1;
		}

		OnJudgeFailChange(defalutJudgeTimingIdx);
	}

	public void PlayAttack()
	{
		// Selections are read back as option text and parsed case-insensitively, so the labels
		// must stay equal to the enum names.
		string attackPattern = dropAttack.options[dropAttack.value].text;
		string judgeType = dropJudge.options[dropJudge.value].text;
		string judgeTiming = dropJudge_fail.options[dropJudge_fail.value].text;

		ATTACK_PATTERN atkVal = (ATTACK_PATTERN)System.Enum.Parse(typeof(ATTACK_PATTERN), attackPattern, true);
		JUDGEMENT judgeVal = (JUDGEMENT)System.Enum.Parse(typeof(JUDGEMENT), judgeType, true);
		JUDGEMENT_FAIL judgeTimingVal = (JUDGEMENT_FAIL)System.Enum.Parse(typeof(JUDGEMENT_FAIL), judgeTiming, true);

		P_POSITION position = P_POSITION.CENTER;

		// A FAIL judged LATE plays no swing and no ball; only the coroutine below runs.
		if (judgeVal != JUDGEMENT.FAIL || judgeTimingVal != JUDGEMENT_FAIL.LATE)
		{
			string animClipName = _testChar.Attack(atkVal, judgeVal, judgeTimingVal, -1, P_POSITION.CENTER, ballRatio);

			// The character's own effect set is used when the returned clip name contains its
			// char_Id; otherwise the normal set is used.
			string effectResource = (animClipName.IndexOf(_testChar.char_Id) >= 0) ? _testChar.char_Id : "normal";

			_ballMgr.AttackBallReady(battleTeam, effectResource, animClipName, _table.GetAtkPosition(battleTeam, position), _table.GetAtkPosition(Team.GetOther(battleTeam), position), _ballSpeed, judgeVal, judgeTimingVal);
		}

		StartCoroutine(HitTheBall(battleTeam));
	}

	/// <summary>
	/// Waits one frame at a time until the ball manager reports getRunAction.
	/// </summary>
	IEnumerator HitTheBall(TEAM team)
	{
		while (!_ballMgr.getRunAction)
			yield return new WaitForEndOfFrame();
	}

	void OnBallTimingChange(BALL_STATE ballState)
	{
		switch (ballState)
		{
			case BALL_STATE.TIME2START:
				{
					_isPlaying = true;
					break;
				}
			case BALL_STATE.TIME2MOVE:
				break;
			case BALL_STATE.TIME2DECISION1:
				break;

			case BALL_STATE.TIME2DECISION2:
				break;

			// PlayAttack is called before _isPlaying is cleared, so a looped attack starts while
			// the flag still reads true.
			case BALL_STATE.TIME2LATE:
				{
					if (isLoop.isOn)
						PlayAttack();

					_isPlaying = false;
					break;
				}
		}
	}

	public void OnAttackChange(int idx)
	{
		dropAttack.value = idx;
	}

	public void OnJudgeChange(int idx)
	{
		dropJudge.value = idx;
	}

	public void OnJudgeFailChange(int idx)
	{
		dropJudge_fail.value = idx;
	}

	public void OnGUI()
	{

		float width = 200;
		GUILayoutOption dropdown_width = GUILayout.Width(width);
		GUILayoutOption filed_height = GUILayout.Height(50);

		GUILayout.BeginArea(new Rect(Screen.width - width, 0, width, 1000));

		GUILayout.EndArea();
	}
}
