namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Used to get the local file paths on the user's file system for the local cache database storage.
    /// </summary>
    internal interface IUserCachePathManager
    {
        /// <summary>
        /// Must be set before the root folder is requested, because the path depends on the user.
        /// </summary>
        void SetUsername(string username);
        string GetRootCacheFolder();
    }
}
