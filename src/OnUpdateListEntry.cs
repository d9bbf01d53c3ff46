using UnityEngine;

/// <summary>
/// Fills the list entry go with the data at index.
/// </summary>
public delegate void OnUpdateListEntry(GameObject go, int index);
