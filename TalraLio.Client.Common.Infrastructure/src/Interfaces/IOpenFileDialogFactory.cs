namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using TalraLio.Client.Common.Infrastructure.Helpers;

    /// <summary>
    /// Factory interface for the <see cref="IOpenFileDialog"/>.
    /// </summary>
    public interface IOpenFileDialogFactory
    {
        /// <summary>
        /// Creates a open file dialog.
        /// </summary>
        IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null);
    }
}
