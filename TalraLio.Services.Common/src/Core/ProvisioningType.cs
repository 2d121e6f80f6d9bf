namespace TalraLio.Core
{
    // These are shared with the database.
    public enum ProvisioningType : byte
    {
        /// <summary>
        /// The byte values are stored, so they must stay fixed.
        /// </summary>
        None = 0,
        ActiveDirectory = 1,
        EntraID = 2,
    }
}
