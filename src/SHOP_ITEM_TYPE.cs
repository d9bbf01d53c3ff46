/// <summary>
/// Kind of shop product list.
/// </summary>
public enum SHOP_ITEM_TYPE
{
    RANDOM,
    GOLD,
}
