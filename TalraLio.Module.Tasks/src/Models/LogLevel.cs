/*
 * Log severities rising from Debug at 1; zero names no level.
 */
namespace TalraLio.Module.Tasks.Models
{
    public enum LogLevel
    {
        Debug = 1,
        Info,
        Warn,
        Error
    }
}
