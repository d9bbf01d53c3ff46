/// <summary>
/// Why an inventory element is blocked: not owned, or worn by another character.
/// </summary>
public enum BLOCK_REASON
{
    NOT_POSSESS,
    OCCUPIED,
}
