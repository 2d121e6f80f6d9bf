/*
 * Sync state of a record: None is 0, Pending is 1, Failed is 2.
 */
namespace TalraLio.Client.API.Data.Model
{
    public enum SyncStatus : int
    {
        None,
        Pending,
        Failed
    }
}
