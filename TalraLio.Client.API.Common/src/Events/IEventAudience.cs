/*
 * A subscriber that filters payloads and handles the ones it accepts.
 */
namespace TalraLio.Client.API.Common.Events
{
    internal interface IEventAudience<in TPayload>
    {
        bool IsInterested(TPayload payload);
        void OnEventReceived(TPayload payload);
    }
}
