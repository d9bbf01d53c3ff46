/// <summary>
/// Contents of the over-time popup that PopupManager.OverTimePopup shows once the server day has
/// rolled over.
/// </summary>
public class PopupOverTime
{
    public static class Type
    {
        public const string GameRestart = "GameRestart";
    }
}
