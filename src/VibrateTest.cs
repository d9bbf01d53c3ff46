/*
 * Shows a column of buttons that each play one vibration pattern.
 */
using UnityEngine;

public class VibrateTest : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // Start runs before the first OnGUI, so the game manager is initialized before any button
        // can be pressed.
        Singleton<GameManager>.instance.SingleTonInit();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Width(250): 250 픽셀 넓이
        GUILayoutOption width  = GUILayout.Width(280);
        GUILayoutOption height = GUILayout.Height( 80);

        if (GUILayout.Button("serve", width, height))
        {
            // The buttons map to ids 1 through 9 in order: serve, good, great, perfect, chance,
            // skill, leader skill, chance_full and power rally. Each press plays its id once.
            Vibration.VibratePlay(1);
        }

        if ( GUILayout.Button("good", width, height))
        {
            Vibration.VibratePlay(2);
        }

        if ( GUILayout.Button("great", width, height))
        {
            Vibration.VibratePlay(3);
        }
        
        if ( GUILayout.Button("perfect", width, height))
        {
            Vibration.VibratePlay(4);
        }

        if ( GUILayout.Button("chance", width, height))
        {
            Vibration.VibratePlay(5);
        }
        
        if (GUILayout.Button("skill", width, height))
        {
            Vibration.VibratePlay(6);
        }

        if(GUILayout.Button("leader skill", width, height))
        {
            Vibration.VibratePlay(7);
        }

        if (GUILayout.Button("chance_full", width, height))
        {
            Vibration.VibratePlay(8);
        }

        if (GUILayout.Button("power rally", width, height))
        {
            Vibration.VibratePlay(9);
        }
    }
}
