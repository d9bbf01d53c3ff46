namespace EnumDic
{
    /// <summary>
    /// Direction of a member-grade change; the name is the server's string.
    /// </summary>
    public enum EChangeType
    {
        up,
        down,
    }
}
