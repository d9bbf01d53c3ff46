/// <summary>
/// Kind of stroke. SERVE to LEADER_SKILL_SMASHING_RALLY run in a row (AttackTest steps through them),
/// and CHANCE_FIRST to LEADER_SKILL_SMASHING_SECOND form one block that InGameManager range-checks.
/// The names are parsed from data.
/// </summary>
public enum ATTACK_PATTERN
{
    NONE = 0,
    SERVE,
    NORMAL,
    RALLY,
    FIRST,
    SECOND,
    MATCH_POINT,
    CHANCE_FIRST,
    CHANCE_SECOND,
    CHANCE_THIRD,
    CHANCE_FORTH,
    LEADER_SKILL_FIRST,
    LEADER_SKILL_SECOND,
    LEADER_SKILL_THIRD,
    LEADER_SKILL_FORTH,
    LEADER_SKILL_SMASHING_FIRST,
    LEADER_SKILL_SMASHING_SECOND,
    LEADER_SKILL_SMASHING_RALLY,
}
