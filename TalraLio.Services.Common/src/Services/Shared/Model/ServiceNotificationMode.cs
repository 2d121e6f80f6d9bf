/*
 * Service notification targets; None is 0, the default.
 */
namespace TalraLio.Services.Shared.Model
{
    public enum ServiceNotificationMode
    {
        None,
        AffectedUserAndWorkAdmins,
        DedicatedInbox
    }
}
