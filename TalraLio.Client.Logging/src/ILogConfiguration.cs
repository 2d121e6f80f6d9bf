namespace TalraLio.Client.Logging
{
    /// <summary>
    /// Public entry point; the builder and wrappers behind it are internal.
    /// </summary>
    public interface ILogConfiguration
    {
        /// <summary>
        /// Executes the configuration function and returns the resulting logger instance.
        /// </summary>
        ILogger CreateLogger();
    }
}
