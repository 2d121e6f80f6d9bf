namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    /// <summary>
    /// Sync data type...
    /// </summary>
    public enum SyncDataType
    {
        /// <summary>
        /// Stored or sent by number. Do not renumber existing members.
        /// </summary>
        Timestamp = 0,
        /// <summary>
        /// Members must keep their number if more types are added.
        /// </summary>
        Long = 1,
    }
}
