/// <summary>
/// Costume part; the name is compared with the costume_parts strings of the data.
/// </summary>
public enum COSTUME_TYPE
{
    costume,
    body,
    head,
}
