/*
 * Builds an OpenFileDialogWrapper and, when parameters are given, fills in its filter, multiselect
 * flag and title. The filter has one 'Description (*.ext)|*.ext' pair per allowed extension, with
 * descriptions taken from an optional extension helper. Subclasses can override either step.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using System.Collections.Generic;
using System.Text;

namespace TalraLio.Client.Common.Infrastructure.Factories.Dialogs
{
    /// <summary>
    /// Base class for use with the __OpenFileDialogFactory etc__
    /// </summary>
    public abstract class FileDialogFactoryBase : IOpenFileDialogFactory
    {
        /// <summary>
        /// Null when the parameterless constructor is used; the filter string is then always empty.
        /// </summary>
        private readonly Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper _fileExtensionHelper;

        protected FileDialogFactoryBase()
        {
        }

        protected FileDialogFactoryBase(Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper fileExtensionHelper)
        {
            this._fileExtensionHelper = fileExtensionHelper;
        }

        /// <summary>
        /// Creates a new <see cref="IOpenFileDialog"/> instance.
        /// </summary>
        /// <returns>A <see cref="IOpenFileDialog"/> instance.</returns>
        public virtual IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null)
        {
            // With null parameters this wrapper is returned as created.
            var dialog = new OpenFileDialogWrapper();

            if (parameters != null)
            {
                // String Format: Description (*.extension)|*.extension|
                dialog.Filter = BuildFilterString(parameters.AllowedFileTypes);
                dialog.Multiselect = parameters.MultipleSelect;
                dialog.Title = parameters.Title;
            }

            return dialog;
        }

        protected virtual string BuildFilterString(ICollection<string> extensionsToFilter)
        {
            var filterString = new StringBuilder();

            // An empty collection is skipped because removing the trailing pipe from an empty
            // builder would throw; without a helper there are no descriptions to show.
            if (_fileExtensionHelper != null && extensionsToFilter != null && extensionsToFilter.Count > 0)
            {
                foreach (var extension in extensionsToFilter)
                {
                    filterString.AppendFormat("{0} (*.{1})|*.{1}|", _fileExtensionHelper.GetExtensionDescription(extension), extension);
                }
                // Drops the pipe after the last pair, so a single 'pdf' entry yields 'Desc
                // (*.pdf)|*.pdf'.
                filterString.Remove(filterString.Length - 1, 1);
            }

            return filterString.ToString();
        }

    }
}
