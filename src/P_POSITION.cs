/// <summary>
/// Lane of a stand position or ball landing. 0 is never sent; LEFT, CENTER and RIGHT are 1 to 3.
/// The names are parsed from AI neuron ids.
/// </summary>
public enum P_POSITION
{
    DEFAULT = 0,
    LEFT = 1,
    CENTER = 2,
    RIGHT = 3,
    FRONT = 4,
    MIDDLE = 5,
    BACK = 6,
}
