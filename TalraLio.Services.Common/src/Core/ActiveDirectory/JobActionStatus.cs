/*
 * Status of a job action; Pending is 0, the default value.
 */
namespace TalraLio.Core.ActiveDirectory
{
    public enum JobActionStatus
    {
        Pending,
        InProgress,
        Succeeded,
        Failed
    }
}
