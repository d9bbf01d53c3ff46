/*
 * Keeps the child GuideStep components as a queue. Awake hides every step, and each OnNext call
 * hides the head step, drops it from the array and shows the new head.
 */
using System;
using UnityEngine;

public class GuidePhase : MonoBehaviour {
	
	GuideStep[] step_array;

	void Awake()
	{
		step_array = GetComponentsInChildren<GuideStep>();
		
		foreach( var stp in step_array )
			if( null != stp )
				stp.gameObject.SetActive(false);
	}

	public bool HasRemainStep
	{
		get {
			 // True only while the head step and at least one more are left.
			 return null != step_array && step_array.Length > 1;
		}
	}

	public void OnNext()
	{
		if( step_array.Length > 0 )
		{
			var stp = step_array[0];
			stp.gameObject.SetActive(false);
			
			var newarray_size = step_array.Length - 1;
			var new_array = new GuideStep[newarray_size];
			
			if( newarray_size > 0 )
			{
				Array.Copy(step_array, 1, new_array, 0, newarray_size);
				step_array = new_array;

				step_array[0].gameObject.SetActive(true);
			}
			else
			{
				step_array = new GuideStep[0];
			}
		}
	}

}
