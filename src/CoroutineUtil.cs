/*
 * Schedules a callback through a MonoBehaviour's coroutine runner, either after a delay or at the
 * end of the current frame. A delay of exactly zero runs the callback at once and returns null
 * instead of a Coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
	public static Coroutine WaitForSeconds(MonoBehaviour mb, float waitTime, Action cb)
	{
        if (waitTime == 0.0f) {
            cb();
            return null;
        }
        return mb.StartCoroutine
		(_WaitForSeconds(waitTime, cb));
	}
	
	private static IEnumerator _WaitForSeconds(float waitTime, Action cb)
	{		
		yield return new WaitForSeconds(waitTime);
		cb();
	}
	
	public static Coroutine WaitForEndOfFrame(MonoBehaviour mb, Action cb)
	{
		return mb.StartCoroutine
		(
			_WaitForEndOfFrame(cb)
		);
	}
	
	private static IEnumerator _WaitForEndOfFrame(Action cb)
	{
		yield return new WaitForEndOfFrame();
		cb();
	}
}
