/// <summary>
/// Lobby section.
/// </summary>
public enum UI_SECTION
{
    DEFAULT,
}
