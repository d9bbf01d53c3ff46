using UnityEngine;

/// <summary>
/// A list entry go showing the data at index was clicked.
/// </summary>
public delegate void OnClickListEntry(GameObject go, int index);
