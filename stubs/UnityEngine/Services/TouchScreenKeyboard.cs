// Stand-in for the Unity engine: TouchScreenKeyboard, the phone's on-screen keyboard. There is no screen
// keyboard here: an opened keyboard keeps the text it was given and stays Visible until its user finishes it
// or the game closes it (active = false). Its user is whoever runs the game (a run or a test): the keyboard on
// screen is TouchScreenKeyboard.shown, typed into through text, and finished with Finish(true) (Done) or
// Finish(false) (Canceled). By default nothing is typed and nothing is finished.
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
        Status? finished;

        TouchScreenKeyboard(string text)
        {
            this.text = text ?? string.Empty;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
            bool multiline, bool secure, bool alert, string textPlaceholder, int characterLimit)
        {
            return shown = new TouchScreenKeyboard(text);
        }

        /// <summary>The keyboard on screen, for its user to type into: the last one opened, null once it is closed.</summary>
        public static TouchScreenKeyboard shown { get; private set; }

        public string text { get; set; }

        public bool active
        {
            get => isActive;
            set
            {
                isActive = value;
                if (!value && shown == this) shown = null;
            }
        }

        /// <summary>Visible while open; Done or Canceled once its user finished it; else LostFocus once the game has closed it.</summary>
        public Status status => finished ?? (isActive ? Status.Visible : Status.LostFocus);

        /// <summary>The user ends the input: done (Done), or not (Canceled). The keyboard leaves the screen.</summary>
        public void Finish(bool done)
        {
            finished = done ? Status.Done : Status.Canceled;
            active = false;
        }
    }
}
