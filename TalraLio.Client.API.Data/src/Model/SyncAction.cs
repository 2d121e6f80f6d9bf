namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Stored as int, so existing values must keep their order.
    /// </summary>
    public enum SyncAction : int
    {
        None,
        Create,
        Update,
        Delete,
        Split,
        // Added for TaskRepository (incoming task of unknown action) and FullRefreshDatabaseInitialiser (tasks kept for upload).
        Upload,
        Unknown = -1
    }
}
