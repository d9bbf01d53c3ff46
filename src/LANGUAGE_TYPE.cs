/// <summary>
/// Language of the text tables.
/// </summary>
public enum LANGUAGE_TYPE
{
    KOREAN,
    ENGLISH,
}
