/*
 * Outcome of a wait: Success at zero, Aborted, or Timeout.
 */
namespace TalraLio.Client.API.Comms.Session
{
    internal enum WaitResult
    {
        Success = 0,
        Aborted = 1,
        Timeout = 2
    }
}
