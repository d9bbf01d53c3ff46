/// <summary>
/// Stroke side; test code casts 1 or 2 to pick one of the two sides.
/// </summary>
public enum P_DIRECTION
{
    DEFAULT = 0,
    FOREHAND = 1,
    BACKHAND = 2,
}
