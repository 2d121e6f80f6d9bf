/*
 * Builds a SaveFileDialogWrapper and, when parameters are given, copies the default file name,
 * overwrite prompt and title, and builds a filter of one 'Description (*.ext)|*.ext' pair per
 * allowed extension. The class is not abstract, but both constructors are protected, so instances
 * come from subclasses, which can override either method.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using System.Collections.Generic;
using System.Text;

namespace TalraLio.Client.Common.Infrastructure.Factories.Dialogs
{
    public class SaveFileDialogFactoryBase : ISaveFileDialogFactory
    {
        /// <summary>
        /// Stays null with the parameterless constructor, which makes every filter string empty.
        /// </summary>
        private readonly Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper _fileExtensionHelper;

        protected SaveFileDialogFactoryBase()
        {
        }

        protected SaveFileDialogFactoryBase(Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper fileExtensionHelper)
        {
            this._fileExtensionHelper = fileExtensionHelper;
        }

        public virtual ISaveFileDialog CreateDialog(ISaveFileDialogParameters parameters = null)
        {
            var dialog = new SaveFileDialogWrapper();

            if (parameters != null)
            {
                dialog.FileName = parameters.DefaultFileName;
                dialog.OverwritePrompt = parameters.OverwritePrompt;
                dialog.Title = parameters.Title;
                dialog.Filter = BuildFilterString(parameters.AllowedFileTypes);
            }

            return dialog;
        }

        protected virtual string BuildFilterString(ICollection<string> extensionsToFilter)
        {
            var filterString = new StringBuilder();

            if (_fileExtensionHelper != null && extensionsToFilter != null && extensionsToFilter.Count > 0)
            {
                foreach (var extension in extensionsToFilter)
                {
                    filterString.AppendFormat("{0} (*.{1})|*.{1}|", _fileExtensionHelper.GetExtensionDescription(extension), extension);
                }
                // Removes the trailing pipe; the Count check above keeps this from running on an
                // empty builder, where it would throw.
                filterString.Remove(filterString.Length - 1, 1);
            }

            return filterString.ToString();
        }
    }
}
