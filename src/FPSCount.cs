/*
 * Measures the frame rate from unscaled frame time and draws it as a colored label in an IMGUI
 * window that the F key toggles. LateUpdate smooths the frame time and rebuilds the cached text
 * every half second. OnGUI builds the style the first time the window is shown and draws the
 * cached text.
 */
using UnityEngine;

public class FPSCount : MonoBehaviour
{
    public bool show;
    const int targetFPS = 60;
    float deltaTime = 0.0f;
    GUIStyle style;
    const float updateInterval = 0.5f;
    float framesTime = 0;
    string sFPS = string.Empty;
    Rect rect = new Rect(0, 0, 260, 160);

    public float fpsValue
    {
        get
        {
            // Returns 0 until a frame has been averaged, which avoids dividing by zero.
            return deltaTime == 0 ? 0 : 1 / deltaTime;
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            show = !show;
        }

        // Exponential moving average with weight 0.1: an average of 0.016 s followed by a 0.026 s
        // frame becomes 0.017 s, so single spikes barely move the reading.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        framesTime += Time.unscaledDeltaTime;
        if (framesTime > updateInterval)
        {
            float fps = 1.0f / deltaTime;
            float ms = deltaTime * 1000;
            sFPS = string.Format("{0:F2} FPS {1:F2} ms", fps, ms);
            // The style exists only after OnGUI has run while shown. The colors are green above 55
            // FPS, blue above 30 (half of 60), and red otherwise.
            if (style != null)
            {
                style.normal.textColor = fps > 55f ? Color.green : fps > (targetFPS * (0.5f)) ? Color.blue : Color.red;
            }
            framesTime = 0;
        }
    }

    void OnGUI()
    {
        if (!show)
        {
            return;
        }

        if (style == null)
        {
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.MiddleCenter;
            GUI.color = new Color(0, 0.5f, 0, 0.8f);
            style.fontSize = 46;
        }
        GUI.Window(0, rect, (windowID) =>
        {
            GUI.Label(rect, sFPS, style);
        }, string.Empty);
    }
}
