namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Deleted rows may remain in the cache marked as deleted.
    /// </summary>
    public interface IModel
    {
        bool Deleted { get; }

        /// <summary>
        /// Returns an array of the key value pairs 
        /// </summary>
        object[] GetKey();
    }
}
