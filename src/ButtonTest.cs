/*
 * Shows the checker's press state and semi-hold ratio each frame, with the semi-long and long
 * touch thresholds set to 1 and 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTest : MonoBehaviour
{
	public InGame_ButtonEventChecker	checker;

	public Text	t;


	void Awake()
	{
		Singleton<GameInstance>.instance.SingleTonInit();
	}

	void Start()
	{
		checker._semi_longTouchTime = 1f;
		checker._longTouchTime		= 2f;
	}

	void Update()
	{
		if (t != null)
		{
			t.text = checker.pressState.ToString() + checker.GetSemiHoldRatio();
		}
	}
}
