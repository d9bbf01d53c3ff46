/// <summary>
/// Which language table a text key is looked up in (Language_system, Language_ui, Language_object).
/// </summary>
public enum UI_TEXT_TYPE
{
    SYSTEM,
    UI,
    OBJECT,
}
