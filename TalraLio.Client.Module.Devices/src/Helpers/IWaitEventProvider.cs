/*
 * Hands out auto-reset wait events through one parameterless method.
 */
using TalraLio.Client.API.Common.Events;

namespace TalraLio.Client.Module.Devices.Helpers
{
    public interface IWaitEventProvider
    {
        IAutoResetWaitEvent GetAutoResetWaitEvent();
    }
}
