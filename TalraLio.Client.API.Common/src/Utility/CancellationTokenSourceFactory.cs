/*
 * Creates a new, independent CancellationTokenSource on each call, behind a factory interface.
 */
using System.Threading;

namespace TalraLio.Client.API.Common.Utility;

internal class CancellationTokenSourceFactory : ICancellationTokenSourceFactory
{
    public CancellationTokenSource Create()
    {
        return new CancellationTokenSource();
    }
}
