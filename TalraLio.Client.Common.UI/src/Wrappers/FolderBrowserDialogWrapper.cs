using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using TalraLio.Client.Common.UI.Interfaces;

namespace TalraLio.Client.Common.UI.Wrappers
{
    ///<summary>
    /// Wrapper around the FolderBrowserDialog
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class FolderBrowserDialogWrapper : IFolderBrowserDialogWrapper
    {
        /// <summary>
        /// Displays a folder browser dialog.
        /// </summary>
        ///<param name="message">A description to show.</param>
        ///<param name="showNewFolder">Whether to show the new folder button.</param>
        ///<returns>null if no folder is chosen, otherwise the full path of the selected folder.</returns>
        public string SelectFolder(string message, bool showNewFolder)
        {
            var dialog = new FolderBrowserDialog()
                             {
                                 Description = message,
                                 ShowNewFolderButton = showNewFolder
                             };

            // Cancel or close returns null rather than an empty string, unlike
            // SaveFileDialogWrapper.
            return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }
    }
}
