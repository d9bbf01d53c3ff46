/// <summary>
/// Whether a stroke came before, on or after the perfect time.
/// </summary>
public enum JUDGEMENT_TIME
{
    BEFORE,
    PERFECT,
    AFTER,
}
