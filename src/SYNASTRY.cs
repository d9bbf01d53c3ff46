/// <summary>
/// Element of a character; each beats one of the other two.
/// </summary>
public enum SYNASTRY
{
    ROCK,
    PAPER,
    SCISSOR,
}
