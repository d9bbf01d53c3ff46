// Stand-in for the Unity engine: Input and KeyCode. There is no keyboard, mouse or touch screen here:
// nothing is pressed, the pointer rests at (0, 0), axes read 0 and there are no touches. Its user (a run or a
// test) can give one input: ReleaseMouseButton(button), a release of that mouse button (0: a lifted finger)
// that GetMouseButtonUp reports during the next frame only.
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

        static int s_ReleasedButton = -1;
        static int s_ReleaseFrame = -1;

        /// <summary>The user releases the mouse button: GetMouseButtonUp(button) is true during the next frame only.</summary>
        public static void ReleaseMouseButton(int button)
        {
            s_ReleasedButton = button;
            s_ReleaseFrame = PlayerLoop.s_FrameCount + 1;
        }

        public static bool GetMouseButtonUp(int button) => button == s_ReleasedButton && PlayerLoop.s_FrameCount == s_ReleaseFrame;

        public static float GetAxis(string axisName) => 0f;

        public static int touchCount => 0;
    }
}
