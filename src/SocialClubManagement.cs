public static class SocialClubManagement
{
    /// <summary>
    /// Values of SocialInfo.club_state: 0 no club, 1 join request waiting, 2 member.
    /// </summary>
    public enum SOCIAL_CLUB_STATES
    {
        INCLUDE = 2,
    }
}
