/*
 * Higher values let more through: LOG_INFO admits warnings and errors too.
 */
namespace TalraLio.Logging
{
    public enum LogLevel
    {
        LOG_ERRORS = 1,
        LOG_WARNINGS = 2,
        LOG_INFO = 3
    }
}
