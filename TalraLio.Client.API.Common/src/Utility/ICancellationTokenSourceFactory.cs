/*
 * Creates a new cancellation token source each time it is called.
 */
using System.Threading;

namespace TalraLio.Client.API.Common.Utility
{
    internal interface ICancellationTokenSourceFactory
    {
        CancellationTokenSource Create();
    }
}
