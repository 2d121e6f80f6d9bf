namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using TalraLio.Client.Common.Infrastructure.Helpers;

    /// <summary>
    /// Factory interface for the <see cref="ISaveFileDialog"/>.
    /// </summary>
    public interface ISaveFileDialogFactory
    {
        /// <summary>
        /// Creates a save file dialog.
        /// </summary>
        ISaveFileDialog CreateDialog(ISaveFileDialogParameters parameters = null);
    }
}
