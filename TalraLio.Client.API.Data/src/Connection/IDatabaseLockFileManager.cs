namespace TalraLio.Client.API.Data.Connection
{
    /// <summary>
    /// Coordinates use of one local cache file across machines.
    /// </summary>
    internal interface IDatabaseLockFileManager
    {
        /// <summary>
        /// Creates a lock on the local cache database file.
        /// </summary>
        /// <returns>True if the lock could be put into place; otherwise false.</returns>
        bool CreateLock();

        /// <summary>
        /// Deletes a lock on the local cache database file.
        /// </summary>
        /// <returns>True if the lock was deleted; otherwise false.</returns>
        bool DeleteLock();
    }
}
