/*
 * Initializes the GameManager singleton at scene start; nothing else runs.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour
{
	void Start()
	{
		Singleton<GameManager>.instance.SingleTonInit();
	}

	void Update()
	{
	
	}
}
