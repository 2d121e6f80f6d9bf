/*
 * Severity levels for Logger.Log; Undefined falls back to Information.
 */
namespace TalraLio.Client.API.Logging
{
    public enum LogLevel
    {
        Undefined,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
