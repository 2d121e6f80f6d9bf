using TalraLio.Client.API.Data.Model;
using System;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Handles the processing of sync updates from the sync service.
    /// </summary>
    public interface ISyncUpdateHandler
    {
        /// <summary>
        /// Updates the database with all entities stored within the given <see cref="ISyncUpdate"/>.
        /// All timestamps will also be updated after the result.
        /// </summary>
        /// <returns>The amount of time it took to perform the update and database save.</returns>
        TimeSpan Update(ISyncUpdate syncUpdate);

        /// <summary>
        /// Returns the sync timestamps from the database.
        /// </summary>
        SyncTimestamps GetExistingTimestamps();
    }
}
