/// <summary>
/// The two sides of a match. A and B are symmetric around zero: the code flips a side with
/// (TEAM)((int)team * -1) and sends it as an int, so A = -1 and B = 1 must keep those numbers.
/// DEFAULT, NONE and Null all mean "no team" and share 0.
/// </summary>
public enum TEAM
{
    A = -1,
    B = 1,
    DEFAULT = 0,
    NONE = 0,
    Null = 0,
}
