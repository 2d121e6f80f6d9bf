using System.Threading;

namespace TalraLio.Now.Infrastructure.Helpers
{
    /// <summary>
    /// Makes cancellation token sources (NowCancellationTokenSourceFactory): each call a new one,
    /// which the caller disposes.
    /// </summary>
    public interface INowCancellationTokenSourceFactory
    {
        CancellationTokenSource Create();
    }
}
