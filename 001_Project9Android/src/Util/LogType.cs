/*
 * Log severities by position: ERROR 0, WARNING 1, COMMENT 2.
 */
namespace Project9Android.Util
{
    public enum LogType
    {
        ERROR,
        WARNING,
        COMMENT
    }
}
