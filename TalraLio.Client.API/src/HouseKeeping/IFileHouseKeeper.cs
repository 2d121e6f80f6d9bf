namespace TalraLio.Client.API.HouseKeeping
{
    /// <summary>
    /// Stores path to any file that has been read in so the housekeeping operation can clear them up
    /// </summary>
    public interface IFileHouseKeeper
    {
        /// <summary>
        /// Records a file path so a later housekeeping pass deletes the file.
        /// </summary>
        void MarkFileForDeletion(string filePath);
    }
}
