/// <summary>
/// How a judgement was changed after the stroke: kept, lowered or raised.
/// </summary>
public enum JUDGE_FACT
{
    NORMAL,
    NERF,
    BUFF,
}
