namespace EnumDic
{
    /// <summary>
    /// Currency of a club shop price; the name is the server's currency string.
    /// </summary>
    public enum EShopCurrency
    {
        gold,
        cash,
    }
}
