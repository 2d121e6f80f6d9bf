using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TalraLio.Audio.FileConverter.Wrappers
{
    /// <summary>
    /// This class wraps the SDK <see cref="System.Threading.Thread"/> class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ThreadWrapper : IThreadWrapper
    {
        /// <summary>
        /// Suspends the current thread for the specified number of milliseconds.
        /// </summary>
        /// <param name="millisecondsTimeout">The number of milliseconds for which the thread is blocked. Specify zero (0) to indicate that this thread should be suspended to allow other waiting threads to execute. Specify <see cref="System.Threading.Timeout.Infinite"/> to block the thread indefinitely.</param>
        public void Sleep(int millisecondsTimeout)
        {
            // Behaves exactly as Thread.Sleep. It lets code that depends on IThreadWrapper be
            // given another implementation.
            Thread.Sleep(millisecondsTimeout);
        }
    }
}
