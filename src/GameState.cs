/*
 * Holds an int game state that starts at 1, survives scene loads, and syncs from server to
 * clients.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GameState : NetworkBehaviour
{
    [SyncVar]
    public int gameState = 1;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

    }

    void Update()
    {

    }

    [ClientRpc]
    public void RpcChangeGameState(int pState)
    {
        this.gameState = pState;
    }
}
