/*
 * State of a task sent to an external system; Undefined is 0.
 */
namespace TalraLio.NetCommon
{
    public enum ExternalTaskState
    {
        Undefined = 0,
        Sent = 1,
        Complete = 2,
        Failed = 3,
        Cancelled = 4
    }
}
