/*
 * Creates the application's open-file dialogs with multiple selection enabled, filtered by the
 * file types the server allows. The allowed list is fetched from a session service on first use
 * and cached in the instance; a failed or empty fetch leaves the cache unset, so the next
 * CreateDialog tries again. The filter string always leads with an all-files entry before the base
 * class's filters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalraLio.Client.API.Services.Interfaces;
using Talralio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Logging;
using TalraLio.NetCommon;
using Api = TalraLio.Client.API;

namespace TalraLio.Now.Infrastructure.Dialogs.Factories
{
    public class OpenFileDialogFactory : FileDialogFactoryBase
    {
        private readonly IAllowedFileTypeService _allowedFileTypeService;
        /// <summary>
        /// Null until the first successful fetch; an empty result counts as unset.
        /// </summary>
        private ICollection<string> _allowedFileTypes;

        public OpenFileDialogFactory(IFileExtensionHelper fileExtensionHelper, TalraLio.Client.API.ISession session)
            : base(fileExtensionHelper)
        {
            _allowedFileTypeService = session.GetService<IAllowedFileTypeService>();
        }

        public override IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null)
        {
            if (_allowedFileTypes == null || _allowedFileTypes.Count == 0)
            {
                try
                {
                    // Blocks the calling thread until the asynchronous fetch completes.
                    _allowedFileTypes = _allowedFileTypeService.GetAllowedFileTypesAsync().GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    // The failure is only logged by message; the dialog is still built, with
                    // whatever list was cached before.
                    CalriNor.Error(exception.Message);
                }
            }

            // The dialog is built from these fixed parameters rather than the caller's argument.
            return base.CreateDialog(new OpenFileDialogParameters
            {
                AllowedFileTypes = _allowedFileTypes,
                MultipleSelect = true
            });
        }

        protected override string BuildFilterString(ICollection<string> extensionsToFilter)
        {
            // Items should be pairs of strings that describe the filter and the pattern that should be used for example:
            // Text Files (*.txt)|*.txt
            // ASCII files (*.asc)|*.asc|All Files (*.*)|*.*
            var filter = new StringBuilder();
            filter.Append("All Files (*.*)|*.*");
            // With a null or empty list the result is only "All Files (*.*)|*.*"; otherwise a pipe
            // joins it to the base filter, e.g. "All Files (*.*)|*.*|" followed by the base
            // output.
            if (extensionsToFilter != null && extensionsToFilter.Count > 0)
            {
                filter.Append("|");
                filter.Append(base.BuildFilterString(extensionsToFilter));
            }

            return filter.ToString();
        }
    }
}
