namespace TalraLio.Client.Common.Infrastructure.Threading
{
    /// <summary>
    /// Provides instances of <see cref="ICancellationToken"/>.
    /// </summary>
    public interface ICancellationTokenProvider
    {
        /// <summary>
        /// Returns an instance of <see cref="ICancellationToken"/>.
        /// </summary>
        ICancellationToken CreateToken();
    }
}
