/// <summary>
/// Why a stroke failed. BEFORE to INSIDE run in a row (AttackTest steps through them and picks
/// LATE among them). The names are parsed from data.
/// </summary>
public enum JUDGEMENT_FAIL
{
    NONE = 0,
    BEFORE,
    EARLY,
    LATE,
    AFTER,
    INSIDE,
    DIRECTION,
    ENOUGH_SPEED,
    NOT_ENOUGH_SPEED,
}
