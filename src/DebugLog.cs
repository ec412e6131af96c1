/*
 * Logging filter whose OkayToLogMessage allows every message, whatever its text or type.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DebugLog
    {
        public static bool OkayToLogMessage(string message, LogType logType)
        {
            return true;
        }
    }
}
