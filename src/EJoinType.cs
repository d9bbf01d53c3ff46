namespace EnumDic
{
    /// <summary>
    /// How a club takes new members; the name is the server's join_type string.
    /// </summary>
    public enum EJoinType
    {
        free,
        accept,
    }
}
