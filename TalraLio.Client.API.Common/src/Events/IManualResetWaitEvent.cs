/*
 * A wait event that can also be reset to the unsignalled state.
 */
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Common.Events
{
    public interface IManualResetWaitEvent : IWaitEvent
    {
        void Reset();
    }
}
