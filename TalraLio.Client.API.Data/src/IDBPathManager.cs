namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Resolves where the local cache database file lives.
    /// </summary>
    internal interface IDBPathManager
    {
        /// <summary>
        /// Returns the path of the database.
        /// </summary>
        string GetDataSourcePath();

        /// <summary>
        /// Returns the path of the database, creates the directory if it doesn't exist depending on the value of createDirectoryIfMissing
        /// </summary>
        /// <param name="createDirectoryIfMissing">Creates the directory of the path to the database if it is missing</param>
        string GetDataSourcePath(bool createDirectoryIfMissing);

        /// <summary>
        /// Checks to see if the data source exists.
        /// </summary>
        bool DoesDataSourceExist();
    }
}
