namespace TalraLio.Core
{
    /// <summary>
    /// Unspecified is -1 so it stays apart from Disabled at 0.
    /// </summary>
    public enum EncryptionMode
    {
        Unspecified = -1,
        Disabled = 0, // audio is not encrypted at all
        SiteCompatibility = 1, // derive the same key as everyone on the site
        Site = 2, // use a unique site key
        Department = 3 // use a unique department key
    }
}
