/*
 * Animation event receiver whose OnPerfect and OnQuake handlers have empty bodies.
 */
using UnityEngine;

public class BallAnmationEventHandler : MonoBehaviour
{
    CameraMamanger _camera;
    public void OnPerfect(string target)
    {
    }
    public void OnQuake()
    {
    }
}
