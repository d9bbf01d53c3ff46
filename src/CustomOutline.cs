using UnityEngine;

/// <summary>
/// Outline effect on UI text; screens switch it on and off with enabled to mark the selected tab.
/// </summary>
public class CustomOutline : MonoBehaviour
{
}
