/*
 * Sends serve and attack calls to AttackBallRun on the BallManager instance cached in Start.
 */
using UnityEngine;

public class PlayerCharacter_AnimHandler : MonoBehaviour {

	public ObjectMover[] judgeGageEffects;

	BallManager _ballMgr;

	void Start ()
	{
		_ballMgr = BallManager.instance;
	}

	void OnServe()
	{
		_ballMgr.AttackBallRun();
	}

	void OnAttack()
	{
		_ballMgr.AttackBallRun();
	}
}
