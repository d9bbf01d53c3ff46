/// <summary>
/// Kind of event an Sfx reports through its eventCallback.
/// </summary>
public enum SfxEventType
{
    Impact,
    Particle,
}
