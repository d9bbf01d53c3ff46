/*
 * Pose marker for CameraMove; dulation is the blend time in seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraNode : MonoBehaviour
{
    [Range(0.01f, 3.0f)] public float dulation;
}
