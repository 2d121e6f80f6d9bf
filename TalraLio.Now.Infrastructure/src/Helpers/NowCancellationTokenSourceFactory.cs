/*
 * Creates a new CancellationTokenSource on each Create call, so consumers get token sources
 * through the INowCancellationTokenSourceFactory interface.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TalraLio.Now.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    internal class NowCancellationTokenSourceFactory : INowCancellationTokenSourceFactory
    {
        public CancellationTokenSource Create()
        {
            return new CancellationTokenSource();
        }
    }
}
