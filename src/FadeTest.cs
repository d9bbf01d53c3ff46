/*
 * Two buttons exercise EffectScreenController fades: a 1 second FadeOut, and a FadeIn followed at
 * once by a 2 second FadeOut.
 */
using UnityEngine;

public class FadeTest : MonoBehaviour
{
	void Awake()
	{
		Singleton<GameInstance>.instance.SingleTonInit();
		Singleton<GameManager>.instance.SingleTonInit();
	}

	void Start()
	{

	}

	void Update()
	{
	}

	public void OnGUI()
	{
		float width = 180f, heigth = 70f;
		if (GUILayout.Button("FadeOut", GUILayout.Width(width), GUILayout.Height(heigth)))
		{
			EffectScreenController.instance.StartFadeOut(1f, null);
		}

		if (GUILayout.Button("FadeIn", GUILayout.Width(width), GUILayout.Height(heigth)))
		{
			// Both fades are requested in the same frame; how they combine is up to
			// EffectScreenController.
			EffectScreenController.instance.StartFadeIn(1f, null);
			EffectScreenController.instance.StartFadeOut(2f, null);
		}
	}
}
