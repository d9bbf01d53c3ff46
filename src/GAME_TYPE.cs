/// <summary>
/// Kind of match being played.
/// </summary>
public enum GAME_TYPE
{
    PVE,
    PVP,
    TUTORIAL,
    LEAGUE,
    OFFLINE,
}
