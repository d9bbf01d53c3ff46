/// <summary>
/// When a guide action runs: as its step is shown or as it is hidden.
/// </summary>
public enum GuideActionTime
{
    enable,
    disable,
}
