/*
 * Wait event backed by a manual-reset handle that starts unsignalled and stays signalled until
 * Reset is called.
 */
using System.Threading;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.API.Common.Events
{
    public class ManualResetWaitEvent : WaitEvent, IManualResetWaitEvent
    {
        public ManualResetWaitEvent()
            : base(new ManualResetEvent(false))
        {
        }
    }
}
