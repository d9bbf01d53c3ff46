/*
 * When the server loads the game scene for a player, copies that player's lobby nickname onto the
 * game player's PlayerState. Because userNick is a SyncVar, the value set on the server reaches
 * clients. Also defines the short message ids that client and server use to register and send the
 * custom messages.
 */
using UnityEngine;
using UnityEngine.Networking;



public class PPLobbyHook : LobbyHook
{

    public override void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
    {

        // Without a lobby object there is nothing to copy, so the game player keeps its default
        // empty nick.
        if (lobbyPlayer == null)
        {
            return;
        }

        LobbyPlayer lobbyPlayer_ = lobbyPlayer.GetComponent<LobbyPlayer>();
        // The copy is skipped when the lobby object has no LobbyPlayer. gamePlayer is expected to
        // carry a PlayerState.
        if (lobbyPlayer_ != null)
        {
            PlayerState playerState = gamePlayer.GetComponent<PlayerState>();
            playerState.userNick = lobbyPlayer_.player_info.nick;
        }

    }
}

public class MyMessageTypes
{
    public static short MSG_PING_CHECK = 900;
    public static short MSG_BROADCAST_PLAYERINFO = 1000;
    public static short MSG_ALLPLAYERINFO_RECIEVE = 1001;
    public static short MSG_REQ_GAME_READY = 1002;

    public static short MSG_BROADCAST_SERVE_SELECT = 1003;
    public static short MSG_REQ_SERVESELECT_COMPLETE = 1004;
    public static short MSG_BROADCAST_SERVE_START = 1005;

    public static short MSG_REQ_USER_ATTACK = 1006;
    public static short MSG_BROADCAST_ATTACK = 1007;
    public static short MSG_BROADCAST_SCORE_RESULT = 1008;
    public static short MSG_REQ_CHANGE_CHARACTER = 1009;
    public static short MSG_REQ_CHANGE_CHARACTER_CANCEL = 1010;
    public static short MSG_REQ_SCORE_RESULT_COMPLETE = 1011;
    public static short MSG_BROADCAST_GAME_RESULT = 1012;
    public static short MSG_BROADCAST_CHANGE_SCENE = 1013;

    public static short MSG_GAME_LOG = 2000;

}
