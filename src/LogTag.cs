using UnityEngine;

/// <summary>
/// Pairs a bit flag, tested against LogService.LogTagMask, with a display name.
/// </summary>
public class LogTag
{
    public int Flag;
    public string Name;

    public LogTag( int flag, string name )
    {
        Flag = flag;
        Name = name;
    }
}
