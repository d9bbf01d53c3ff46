/// <summary>
/// Phase of a match on the match server.
/// </summary>
public enum GAME_PLAY_STATE
{
    LOADING,
    SERVE_SELECT,
    SERVE,
    PINGPIONG,
    SCORE_RESULT,
    GAME_REUSLT,
}
