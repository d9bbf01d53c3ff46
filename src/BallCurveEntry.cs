using System;
using UnityEngine;

/// <summary>
/// A named ball curve, listed in BallJudgeAnimator.ballCurveEntries and looked up by name.
/// </summary>
[Serializable]
public class BallCurveEntry
{
	public string name;
	public AnimationCurve curve;
}
