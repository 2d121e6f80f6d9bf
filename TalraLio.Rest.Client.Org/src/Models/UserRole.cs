namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>A role a user holds in the organisation service (sent and read by name).</summary>
    public enum UserRole
    {
        Users,
        SystemAdministrator,
        TaskViewerEditor,
        UserAdministrator,
        Manager,
        GeneralOffice,
        Clinician
    }
}
