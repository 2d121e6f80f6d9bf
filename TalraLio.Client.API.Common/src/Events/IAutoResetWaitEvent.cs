using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Common.Events
{
    /// <summary>
    /// A wait event that releases one waiter per Set and then resets itself.
    /// </summary>
    public interface IAutoResetWaitEvent : IWaitEvent
    {
    }
}
