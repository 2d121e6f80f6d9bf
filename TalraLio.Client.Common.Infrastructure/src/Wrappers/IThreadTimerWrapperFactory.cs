namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    using System.Threading;

    /// <summary>
    /// A factory for <see cref="IThreadTimerWrapper"/>
    /// </summary>
    public interface IThreadTimerWrapperFactory
    {
        /// <summary>
        /// Creates and returns a <see cref="IThreadTimerWrapper"/>.
        /// </summary>
        /// <param name="callback">The callback to invoke.</param>
        IThreadTimerWrapper Create(TimerCallback callback);
    }
}
