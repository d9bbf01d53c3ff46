/// <summary>
/// Buff of a passive command (Data_Cmd buff_ctg, parsed ignoring case); one per field of
/// PassiveSkillEffect, in the same order.
/// </summary>
public enum CMD_BUFF_TYPE
{
    ATK_REV,
    ATK_PER_REV,
    MAX_HP_REV,
    CURRENT_HP_REV,
    CURRENT_HP_PER_REV,
    CHANCE_REV,
    CHANCE_PER_REV,
    ACCURACY_REV,
    ACCURACY_PER_REV,
    GUARD_REV,
    GUARD_PER_REV,
    FEVER_ATK_PER_REV,
    FEVER_ACCURACY_PER_REV,
}
