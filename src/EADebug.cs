/*
 * Static wrappers that forward to LogService's error, warning and plain log calls, passing a null
 * tag when the caller gives none. Assert only logs an error when the check fails and does not
 * throw or stop execution.
 */
using UnityEngine;

public class EADebug
{
    //! assert에 실패하면 로그를 남기는 함수
    public static void Assert( bool comparison, string msg = null, int colorTag = -1 )
    {
        if( !comparison )
        {
            LogService.LogError( null, msg, colorTag );
        }
    }

    public static void Error( string msg, int colorTag = -1 )
    {
        LogService.LogError( null, msg, colorTag );
    }

    public static void Error( LogTag tag, string msg, int colorTag = -1 )
    {
        LogService.LogError( tag, msg, colorTag );
    }

    public static void Warning( string msg, int colorTag = -1 )
    {
        LogService.LogWarning( null, msg, colorTag );
    }

    public static void Warning( LogTag tag, string msg, int colorTag = -1 )
    {
        LogService.LogWarning( tag, msg, -1 );
    }

    public static void Log( string msg, int colorTag = -1 )
    {
        LogService.Log( null, msg, colorTag );
    }

    public static void Log( LogTag tag, string msg, int colorTag = -1 )
    {
        LogService.Log( tag, msg, colorTag );
    }
}
