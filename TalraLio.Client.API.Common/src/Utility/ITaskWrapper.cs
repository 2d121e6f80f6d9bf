/*
 * A task handle that offers a cancellable delay, waiting and disposal.
 */
using System;
using System.Threading;

namespace TalraLio.Client.API.Common.Utility
{
    public interface ITaskWrapper
    {
        ITaskWrapper Delay(TimeSpan timeSpan, CancellationToken cancellationToken);
        void Dispose();
        void Wait();
    }
}
