// Stand-in for the Unity engine: TouchScreenKeyboard, the phone's on-screen keyboard. There is no screen
// keyboard here: an opened keyboard keeps the text it was given, nobody types, and it stays Visible until
// the game closes it (active = false).
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    public class TouchScreenKeyboard
    {
        public enum Status
        {
            Visible = 0,
            Done = 1,
            Canceled = 2,
            LostFocus = 3,
        }

        bool isActive = true;

        TouchScreenKeyboard(string text)
        {
            this.text = text ?? string.Empty;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
            bool multiline, bool secure, bool alert, string textPlaceholder, int characterLimit)
        {
            return new TouchScreenKeyboard(text);
        }

        public string text { get; set; }

        public bool active
        {
            get => isActive;
            set => isActive = value;
        }

        /// <summary>Visible while open; LostFocus once the game has closed it.</summary>
        public Status status => isActive ? Status.Visible : Status.LostFocus;
    }
}
