using System.Threading;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Initialises an empty database.
    /// </summary>
    internal interface IDBInitialiser
    {
        /// <summary>
        /// Creates a dummy database with no rows.
        /// </summary>
        /// <param name="cancellationToken">Cancels the operation.</param>
        void CreateDummyDatabase(CancellationToken cancellationToken);
    }
}
