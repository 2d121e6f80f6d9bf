/*
 * One subscriber's callback; Fire reports whether it is still alive.
 */
namespace TalraLio.Client.API.Common.Events.Models
{
    internal interface INotification<in TPayload>
    {
        bool Fire(TPayload payload, bool useTaskScheduler = false);
    }
}
