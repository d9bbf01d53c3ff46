// Stand-in for the Unity engine: Input and KeyCode. There is no keyboard, mouse or touch screen here:
// nothing is pressed, the pointer rests at (0, 0), axes read 0 and there are no touches.
namespace UnityEngine
{
    /// <summary>The keys the game asks about (Unity's values).</summary>
    public enum KeyCode
    {
        Escape = 27,
        F = 102,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKeyDown(KeyCode key) => false;

        public static bool GetKeyUp(KeyCode key) => false;

        public static bool GetMouseButtonUp(int button) => false;

        public static float GetAxis(string axisName) => 0f;

        public static int touchCount => 0;
    }
}
