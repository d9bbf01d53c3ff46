/*
 * Provides a test harness for one Sfx. Start installs an Impact callback, and an IMGUI Attack
 * button plays the effect. An Impact on slot "0" turns the "trail" object on and one on slot "1"
 * turns it off, so the trail shows between those two impacts.
 */
using UnityEngine;

public class UITest : MonoBehaviour
{
    public Sfx swingTest;

    void Start ()
    {
		// The callback is installed only when an Sfx is assigned, which matches the null check in
		// OnGUI.
		if (swingTest != null)
        {
            PerfectHitEffectControl();
        }
	}
	
	void Update ()
    {	
	}

    void OnGUI()
    {
        // Every Attack button is drawn at a fixed size of 180 by 50.
        GUILayoutOption width = GUILayout.Width(180);
        GUILayoutOption height = GUILayout.Height(50);

        if (GUILayout.Button("Attack", width, height))
        {
            if (swingTest != null)
            {
                swingTest.StartSfx(true);
            }
        }
    }

    void PerfectHitEffectControl()
    {
        swingTest.eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName)
        {
            if (eventType == SfxEventType.Impact)
            {
                switch (slotName)
                {
                    case "0":
                        sfx.SetParam("trail", delegate (GameObject go)
                        {
                            // Checking activeSelf first skips a redundant SetActive when the trail
                            // is already in the wanted state.
                            if (go != null && go.activeSelf == false)
                            {
                                go.SetActive(true);
                            }
                        });
                        break;

                    case "1":
                        sfx.SetParam("trail", delegate (GameObject go)
                        {
                            if (go != null && go.activeSelf == true)
                            {
                                go.SetActive(false);
                            }
                        });
                        break;
                }
            }
        };
    }
}
