/*
 * Runs the camera manager's cut-scene setup on start when an instance exists; the end handler does
 * nothing.
 */
using UnityEngine;

public class SfxCameraHandler : MonoBehaviour
{
    private void OnSart()
    {
        if(CameraMamanger.instance != null)
            CameraMamanger.instance.cutSceneInit();
    }

    private void OnEnd()
    {
        
    }
}
