/*
 * Named lookup over an inspector-filled list of ball curves, returning the first entry whose name
 * matches exactly, or that entry's curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallJudgeAnimator : MonoBehaviour
{
	public List<BallCurveEntry> ballCurveEntries = new List<BallCurveEntry>();

	public AnimationCurve GetAnimation(string name) 
	{
		return ballCurveEntries.Find((x) => x.name.Equals(name)).curve;
	}

	public BallCurveEntry GetEntry(string name)
	{
		return ballCurveEntries.Find((x) => x.name.Equals(name));
	}
}
