/*
 * Network player component that syncs a nickname from the server and links to a local
 * ClientPlayer. When a copy the local client has no authority over is destroyed, it asks
 * GameManager to clean up state. Its private check reports whether the owner's active character
 * has already left the NONE and ENTRANCE states.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class PlayerState : NetworkBehaviour
{

    [SyncVar]
    public string userNick = string.Empty;

    public ClientPlayer owner;


    public override void OnStartClient()
    {
        base.OnStartClient();
    }

    void OnDestroy()
    {
        // Runs only for objects this client does not own, so destroying the local player's own
        // object does not trigger the cleanup.
        if (!hasAuthority)
        {
            GameManager.instance.StateCleanUP();
        }
    }

    void Update()
    {
        if (isServer) return;


    }

    private bool IsTooLate()
    {

        // With no owner or no active character it answers false rather than true.
        if (owner == null || null == owner.GetActiveChar())
        {
            return false;
        }

        // NONE and ENTRANCE count as not yet late, and every other state counts as late.
        if (owner.GetActiveChar().state == CharacterBase.STATE.NONE || owner.GetActiveChar().state == CharacterBase.STATE.ENTRANCE)
        {
            return false;
        }

        return true;

    }
}
