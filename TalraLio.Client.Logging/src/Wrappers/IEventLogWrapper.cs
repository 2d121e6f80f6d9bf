/*
 * Declares event log source setup; the bool tells callers whether that setup succeeded.
 */
namespace TalraLio.Client.Logging.Wrappers
{
    internal interface IEventLogWrapper
    {
        bool CreateLogIfNecessary(string logName, string logSource);
    }
}
