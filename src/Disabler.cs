/*
 * Whenever enabled, deactivates every object in disableObjects, first stopping and rewinding any
 * ParticleSystem on it.
 */
using UnityEngine;

public class Disabler : MonoBehaviour
{
	public Disabler()
	{
	}

	private void OnEnable()
	{
		foreach (GameObject gameObject in disableObjects)
		{
			ParticleSystem component = gameObject.GetComponent<ParticleSystem>();
			if (null != component)
			{
				component.Stop();
				component.time = 0f;
			}
			gameObject.SetActive(false);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public GameObject[] disableObjects;
}
