/*
 * Short-named logging calls over LogService. Tagged debug and warning messages are written only
 * when none of the tag's flag bits are set in LogService.LogTagMask, so set bits silence a tag.
 * Errors and untagged messages are always written.
 */
using UnityEngine;

public class Log
{
    public static void d( LogTag tag, string message )
    {
        // A null tag would fail on tag.Flag here.
        if ( ( LogService.LogTagMask & tag.Flag ) == 0 )
        {
            LogService.Log( tag, message, -1 );
        }
    }

    public static void d( string message )
    {
        LogService.Log( null, message, -1 );
    }
    
    public static void w( LogTag tag, string message )
    {
        if ( ( LogService.LogTagMask & tag.Flag ) == 0 )
        {
            LogService.LogWarning( tag, message, -1 );
        }
    }
    

    public static void w( string message )
    {
        LogService.LogWarning( null, message, -1 );
    }

    public static void e( LogTag tag, string message )
    {
        LogService.LogError( tag, message, -1 );
    }

    public static void e( string message )
    {
        LogService.LogError( null, message, -1 );
    }
}
