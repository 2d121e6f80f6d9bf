using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Common.UI.Properties;

namespace TalraLio.Client.Common.UI.Wrappers
{
    /// <summary>
    /// Wrapper around the SaveFileDialog
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SaveFileDialogWrapper : ISaveFileDialogWrapper
    {
        /// <summary>
        /// Both dialogs allow a file name that does not exist yet, but the folder typed must exist.
        /// </summary>
        private SaveFileDialog CreateBaseDialog()
        {
            return new SaveFileDialog
                       {
                           CheckFileExists = false,
                           CheckPathExists = true,
                       };
        }

        /// <summary>
        /// Selects a file using the default name as a template. 
        /// The users is prompted to overwrite if the selected file already exists.
        /// </summary>
        /// <param name="defaultFileName">The default file name template.</param>
        /// <returns>An empty string if the user cancels the dialog or the fully 
        /// qualified name of the saved file.</returns>
        public string SelectFile(string defaultFileName)
        {
            var fileDialog = CreateBaseDialog();
            fileDialog.FileName = defaultFileName;
            // For "report.csv" the extension is ".csv" and the filter becomes "csv | *.csv"; with
            // no extension, no filter is set.
            string extension = Path.GetExtension(defaultFileName);
            fileDialog.Filter = string.IsNullOrWhiteSpace(extension)
                                    ? string.Empty
                                    : extension.Substring(1) + " | *" + extension;
            fileDialog.OverwritePrompt = true;
            // Appends the default extension when the user types a name without one.
            fileDialog.AddExtension = true;
            DialogResult result = fileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return string.Empty;
            }
            return fileDialog.FileName;
        }



        /// <summary>
        /// Selects the destination folder for the saved file.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="displayedFileName">The temporary file name for saving purposes. The actual
        /// file name is ignored.</param>
        /// <returns>An empty string if the user cancels the dialog or the selected absolut path of
        /// the destination file otherwise.</returns>
        public string SelectFolder(string title, string displayedFileName)
        {
            var fileDialog = CreateBaseDialog();
            fileDialog.FileName = displayedFileName;
            // The file name only lets the dialog confirm; just the folder part is returned.
            fileDialog.Filter = Resources.FolderOnlyFilter;
            // No overwrite prompt, because the chosen file itself is never written here.
            fileDialog.OverwritePrompt = false;
            DialogResult result = fileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return string.Empty;
            }
            // For "C:\Out\temp.txt" this returns "C:\Out".
            return Path.GetDirectoryName(fileDialog.FileName);
        }
    }
}
