/// <summary>
/// Steps of a screen's life, raised through LogicEvents.onUiStateChanged: Created on the first
/// open, Initialized after OnInit, Enabled after OnEnableUI, Disabled when hidden.
/// </summary>
public enum UiState
{
    None,
    Created,
    Initialized,
    Enabled,
    Disabled,
}
