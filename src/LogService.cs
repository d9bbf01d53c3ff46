/// <summary>
/// The sink behind Log and EADebug; it writes through UnityEngine.Debug. A tagged message is
/// prefixed with the tag name. enableLog switches ordinary and warning messages off; errors are
/// always written. colorTag is kept for the callers' signature and not used on a console.
/// </summary>
public static class LogService
{
    /// <summary>
    /// Tags whose Flag bits are set here are muted (checked by Log).
    /// </summary>
    public static int LogTagMask = 0;

    public static bool enableLog = true;

    public static void Log(LogTag tag, string msg, int colorTag)
    {
        if (enableLog)
        {
            UnityEngine.Debug.Log(Format(tag, msg));
        }
    }

    public static void LogWarning(LogTag tag, string msg, int colorTag)
    {
        if (enableLog)
        {
            UnityEngine.Debug.LogWarning(Format(tag, msg));
        }
    }

    public static void LogError(LogTag tag, string msg, int colorTag)
    {
        UnityEngine.Debug.LogError(Format(tag, msg));
    }

    private static string Format(LogTag tag, string msg)
    {
        return tag == null ? msg : "[" + tag.Name + "] " + msg;
    }
}
