/// <summary>
/// Timing judgement of a stroke. FAIL to PERFECT_BONUS run 0 to 5 in a row: the GlobalVariable
/// judge tables are indexed by (int)judge, and judgements are stepped with +1/-1. The names are
/// data (AI neuron ids, resource names), so each value keeps a name of its own.
/// ReadyFail/ReadyGood lie above the stroke range; BallManager tests >= ReadyGood.
/// </summary>
public enum JUDGEMENT
{
    NONE = -1,
    FAIL = 0,
    BAD = 1,
    GOOD = 2,
    GREAT = 3,
    PERFECT = 4,
    PERFECT_BONUS = 5,
    ReadyFail = 6,
    ReadyGood = 7,
}
