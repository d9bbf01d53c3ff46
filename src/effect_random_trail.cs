/*
 * While enabled, moves the trail object to a random point inside a sphere of radius scale every
 * speed seconds, so its TrailRenderer draws a jittering path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class effect_random_trail : MonoBehaviour
{
	public GameObject trailObject;
	public float speed = 0.1f;
	public float scale = 1.0f;
	
	Coroutine runCoroutine;

	// Use this for initialization
	void Start () {
		
	}
	void OnEnable(){
		// This overwrites any assigned trailObject on each enable and needs a TrailRenderer on
		// this object or a child.
		trailObject = GetComponentInChildren<TrailRenderer> ().gameObject;

		runCoroutine = StartCoroutine ( Run() );
	}

	void OnDisable(){
		StopCoroutine (runCoroutine);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator Run()
	{
		while(true){
			Vector3 v3RandomPositon = Random.insideUnitSphere * scale ;
			trailObject.transform.localPosition =v3RandomPositon;
			yield return new WaitForSeconds(speed);
		}
		
	}
}
