/// <summary>
/// Stroke animation kinds; Character maps each to its clip name.
/// </summary>
public enum PLAYER_ANI_TYPE
{
    SERVE,
    CUT,
    DRIVE,
    POWER_DRIVE,
    CHANCEPERFECT,
    CHANCE,
    BLOCKING,
    POWER_SMASH,
    CHANCEPERFECT_SMASH,
    CHANCE_SMASH,
    PUSH,
    RALLY_DRIVE,
    PERFECT,
}
