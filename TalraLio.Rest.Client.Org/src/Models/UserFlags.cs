namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>
    /// Flags of a user record; a clinician-only user is a Clinical site user (036 maps it to the cached user's
    /// site type).
    /// </summary>
    public class UserFlags
    {
        public bool IsClinicianOnly { get; set; }
    }
}
