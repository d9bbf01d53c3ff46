namespace EnumDic
{
    /// <summary>
    /// Grade of a club member; the name is the server's grade string.
    /// </summary>
    public enum EClubGrade
    {
        master,
        submaster,
        normal,
    }
}
