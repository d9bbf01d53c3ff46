using UnityEngine;

/// <summary>
/// Base of NetManager: the component that owns the request coroutines.
/// </summary>
public class HTTPClient : MonoBehaviour
{
}
