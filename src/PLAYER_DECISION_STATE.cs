/// <summary>
/// Who decides a player's strokes: the local user, the AI or the remote peer.
/// </summary>
public enum PLAYER_DECISION_STATE
{
    USER,
    AI,
    REMOTE,
}
