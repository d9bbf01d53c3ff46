using UnityEngine;

public class SkillPreviewTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Hidden at start, so the preview shows only after the button is pressed.
        SkillPreviewUi.Show(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Width(250): 250 픽셀 넓이
        GUILayoutOption width = GUILayout.Width(180);
        GUILayoutOption height = GUILayout.Height(50);

        if (GUILayout.Button("preview", width, height))
        {
            SkillPreviewUi.Show(true);
        }
    }
}
