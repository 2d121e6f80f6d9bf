/*
 * Wraps the WPF (Win32) open and save file dialogs behind IOpenFileDialog and ISaveFileDialog.
 * Each wrapper creates one dialog with itself and passes every property read and write straight to
 * it. Set the filter, title and options first, then call ShowDialog, then read the chosen names.
 */
using Microsoft.Win32;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Common.Infrastructure.Factories.Dialogs
{
    /// <summary>
    /// IOpenFileDialog over the WPF (Win32) open file dialog, made by FileDialogFactoryBase.
    /// </summary>
    public class OpenFileDialogWrapper : IOpenFileDialog
    {
        /// <summary>
        /// Settings made before ShowDialog and names read after it come from this same dialog, so
        /// they are kept from one use to the next.
        /// </summary>
        private readonly OpenFileDialog _dialog = new OpenFileDialog();

        public string Filter
        {
            get => _dialog.Filter;
            set => _dialog.Filter = value;
        }

        public bool Multiselect
        {
            get => _dialog.Multiselect;
            set => _dialog.Multiselect = value;
        }

        public string Title
        {
            get => _dialog.Title;
            set => _dialog.Title = value;
        }

        public string FileName => _dialog.FileName;

        /// <summary>
        /// With Multiselect set, this holds every chosen path, and FileName gives the first.
        /// </summary>
        public string[] FileNames => _dialog.FileNames;

        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }

    /// <summary>
    /// ISaveFileDialog over the WPF (Win32) save file dialog, made by SaveFileDialogFactoryBase.
    /// </summary>
    public class SaveFileDialogWrapper : ISaveFileDialog
    {
        private readonly SaveFileDialog _dialog = new SaveFileDialog();

        public string Filter
        {
            get => _dialog.Filter;
            set => _dialog.Filter = value;
        }

        public string Title
        {
            get => _dialog.Title;
            set => _dialog.Title = value;
        }

        public bool OverwritePrompt
        {
            get => _dialog.OverwritePrompt;
            set => _dialog.OverwritePrompt = value;
        }

        public string FileName
        {
            get => _dialog.FileName;
            set => _dialog.FileName = value;
        }

        /// <summary>
        /// This is true when the user confirms a name and false when the user cancels; FileName is
        /// only meaningful after true.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }
}
