/*
 * Runs a tap-count shield minigame: each call to TouchLeaderSkillDefence plays a press animation
 * and, if it comes within the time limit, adds one to leaderSkillApplyCount. A gauge shows
 * progress toward targetGoal, and success is reported once the count reaches it. While the run
 * state is active the remaining time is shown as text, and Init sizes the left and right objects
 * to half this panel's width.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShieldTouch : LeaderSkillShield
{
	//
	// Properties
	//

	// visible
	public Animator 	shieldTouchAnimation;
	public Image 		gaugeShield;
	public Text			textShieldTime;

	public GameObject leftObject;
	public GameObject rightObject;

	//
	// Functions
	//
	public override void Init ()
	{
		type = leaderSkillShieldType.ShieldTouch;

		RectTransform mainrTransfrom = this.GetComponent<RectTransform>();
		// The halves are resized only when both objects are assigned.
		if(rightObject != null && leftObject != null)
		{
			RectTransform rightRectTransform = rightObject.GetComponent<RectTransform>();
			RectTransform leftRectTransform = leftObject.GetComponent<RectTransform>();
			SetHalfSize(rightRectTransform, mainrTransfrom);
			SetHalfSize(leftRectTransform, mainrTransfrom);
		}
	}

	/// <summary>
	/// The run state's first callback starts the game and its second updates the time text and
	/// calls TransitionEndTimeAttack.
	/// </summary>
	public override void RunAction (Action<bool> afterAction)
	{
		// Success Action
		base.RunAction(afterAction);

		//
		// Add State
		//
		fsmmaker.FSMAddState (LeaderSkillShield.State.run, delegate {
			GameStart ();
		}, delegate {
			UpdateShieldGauge ();
			TransitionEndTimeAttack ();
		});

		fsmmaker.FSMAddState (LeaderSkillShield.State.end, delegate {
			GameResult ();
		}, null);

		//
		// Start
		//
		fsmmaker.TransitionFSMCommand (LeaderSkillShield.State.run);
	}

	public void TouchLeaderSkillDefence()
	{
		//
		// GoalCheck And Count Set
		//

		float elapsed = Time.time - leaderSkilltouchTime;
		bool flag = false;
		// A limit of zero or less means taps never expire; otherwise a tap counts only while the
		// elapsed time is within the limit.
		if (leaderSkillLimitTime <= 0f) {
			flag = true;
		} else if (elapsed <= leaderSkillLimitTime) {
			flag = true;
		}

		//
		// anim
		//

		if (shieldTouchAnimation != null) {
			// The animation plays on every touch, even on late ones that are not counted.
			shieldTouchAnimation.Play("Pressed");
		}

		// count

		if (flag) {
			leaderSkillApplyCount = leaderSkillApplyCount + 1;
		}

		//
		// goal 
		//
		int safeCount = Mathf.Max (leaderSkillDefenceSuccessCount - 1, 0);
		// With leaderSkillDefenceSuccessCount 2, targetGoalAddCount 3 and targetGoalCount 5,
		// safeCount is 1 and targetGoal is 8.
		int targetGoal = (safeCount * targetGoalAddCount) + targetGoalCount;

		//
		// Gauge
		//

		if (gaugeShield != null) {
			// Progress as a fraction of the goal: 4 counted taps of 8 give 0.5.
			gaugeShield.fillAmount = ((float)leaderSkillApplyCount / (float)targetGoal);
		}

		// Success
		if (leaderSkillApplyCount >= targetGoal) {
			CoroutineUtil.WaitForSeconds (this, 0.1f, delegate {
				base.SetResult(true);
			});

		}
	}

	protected override void GameStart ()
	{
		base.GameStart ();

        //
        // gauge
        //
        if (gaugeShield != null)
        {
            // Resets the gauge after the base start so a new round begins empty.
            gaugeShield.fillAmount = 0;
        }

	}

	void UpdateShieldGauge ()
	{
		float elapsed = Time.time - leaderSkilltouchTime;
		if (textShieldTime != null) {
			var time = leaderSkillLimitTime - elapsed;
			// Clamped so the text shows 0.00 rather than a negative time after the limit; N2
			// formats two decimals.
			time = Mathf.Max( time, 0.0f );
			textShieldTime.text = time.ToString("N2");
		}

	}

	void SetHalfSize(RectTransform rectA, RectTransform rectB){
		Vector2 pivot = rectA.pivot;
		// Delta is how much the width must change to reach half of rectB's width, with height
		// kept: rectB 800 wide and rectA 300 wide give delta.x 100 and delta.y 0.
		Vector2 delta = new Vector2((rectB.rect.width * 0.5f), rectA.rect.height) - rectA.rect.size;
		// The change is split by pivot so the pivot point stays put: with pivot x 0.5, offsetMin.x
		// moves by -50 and offsetMax.x by +50.
		rectA.offsetMin -= new Vector2(delta.x * pivot.x, delta.y * pivot.y);
		rectA.offsetMax += new Vector2(delta.x * (1f - pivot.x), delta.y * (1f - pivot.y));
	}
}
