namespace TalraLio.Now.Infrastructure.Interfaces
{
    /// <summary>
    /// The limit is in bytes. ApplicationSettingsHelper reads it from application configuration.
    /// </summary>
    public interface IApplicationSettingsHelper
    {
        /// <summary>
        ///     Identifies the maximum file size that an auxiliary file is allowed to be
        ///     before being added to a task.
        /// </summary>
        int MaximumAuxiliaryFileSizeInBytes { get; }
    }
}
