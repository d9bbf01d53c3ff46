/// <summary>
/// Network constants. The two delays are the line numbers that NetUiUtil.ShowWaitingUI keeps a
/// waiting indicator for: line 0 is the API overlay on the main canvas, line 1 the matching
/// screen's, which the league start keeps up until the matching screen hides it.
/// </summary>
public static class GameDefine
{
    public const int GATE_NETWORK_DELAY = 0;
    public const int LEAGUE_START_DELAY = 1;
}
