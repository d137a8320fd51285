/*
 * Log severities spaced by 10, so a higher number means a more severe level.
 */
namespace evberix.util
{
    public enum LogLevel
    {
        DEBUG = 0,
        INFO = 10,
        WARNING = 20,
        ERROR = 30,
        CRITICAL = 40,
    }
}
