/// <summary>
/// Kind of item shown by an inventory element.
/// </summary>
public enum ITEM_TYPE
{
    CHARACTOR,
    RACKET,
    COSTUME,
    ACCESSARY,
    DISPOSSIBLE,
}
