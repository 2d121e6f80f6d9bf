/*
 * Names two database error numbers; BhErrorCode has members with the same names.
 */
namespace TalraLio.Core
{
    public enum DatabaseErrorCode
    {
        TaskLocked = 1241580561,
        WorkflowsUnavailable = 1241580568,
    }
}
