/*
 * Kinds of service notification; None is 0, the default.
 */
namespace TalraLio.Services.Shared.Model
{
    public enum ServiceNotificationType
    {
        None,
        Timesheets
    }
}
