namespace TalraLio.Client.API.Data.Model.Staff
{
    /// <summary>
    /// The kind of site user, stored as an int on the cached user: clinician-only users are Clinical, every
    /// other user is Admin.
    /// </summary>
    public enum UserSiteType
    {
        Admin = 0,
        Clinical = 1,
    }
}
