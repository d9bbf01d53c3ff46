// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState, GUISkin,
// GUILayoutOption, RectOffset). Nothing is drawn and nobody clicks, so buttons answer false.
namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState { textColor = Color.black };
        }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor };
            alignment = other.alignment;
            fontSize = other.fontSize;
        }

        public GUIStyleState normal { get; set; }
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : Object
    {
        internal GUISkin()
        {
            label = new GUIStyle();
            label.normal.textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
        }

        public GUIStyle label { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, float value)
        {
            Kind = kind;
            Value = value;
        }

        internal string Kind { get; }
        internal float Value { get; }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin s_skin;

        public static GUISkin skin
        {
            get => s_skin ?? (s_skin = new GUISkin());
            set => s_skin = value;
        }

        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static bool Button(Rect position, string text) => false;

        // The window's contents are laid out by calling its function, as in a GUI pass.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func?.Invoke(id);
            return clientRect;
        }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);

        public static bool Button(string text, params GUILayoutOption[] options) => false;

        /// <summary>
        /// Unity reports an error when BeginArea and EndArea calls do not pair up, but this stub
        /// keeps no nesting, so unbalanced calls pass silently.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
