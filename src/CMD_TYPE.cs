/// <summary>
/// Condition of a passive command (Data_Cmd cond_ctg, parsed ignoring case).
/// </summary>
public enum CMD_TYPE
{
    STROKE,
    CURRENT_HP,
    ADD_SCORE,
    PASSIVE,
    CHANCE_GAUGE,
}
