/*
 * Wait event backed by an auto-reset handle that starts unsignalled, so each Set releases a single
 * waiting thread and then resets.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Common.Events
{
    [ExcludeFromCodeCoverage]
    public sealed class AutoResetWaitEvent : WaitEvent, IAutoResetWaitEvent
    {
        public AutoResetWaitEvent()
            : base(new AutoResetEvent(false))
        {
        }
    }
}
