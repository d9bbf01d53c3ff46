/// <summary>
/// The list was dragged.
/// </summary>
public delegate void OnDragListEntry();
