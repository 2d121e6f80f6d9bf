/*
 * Gives the conflict states fixed integer values 0, 1 and 2.
 */
namespace TalraLio.Services.Common.Model.TimeCapture
{
    public enum ConflictState
    {
        Pending = 0,
        Complete = 1,
        Failed = 2
    }
}
