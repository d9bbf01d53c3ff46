/// <summary>
/// What a guide step does.
/// </summary>
public enum GuideActionKind
{
    None,
    Begin,
    Lock,
    NotDelete,
    TimeScalePause,
    CancelTimeScale,
    ShortCut,
    Custom,
    TutorialComplete,
    RequestComplete,
}
