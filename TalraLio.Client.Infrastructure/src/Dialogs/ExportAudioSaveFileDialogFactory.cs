/*
 * Builds the save-file dialog for exporting audio. When the caller passes no parameters, it
 * supplies defaults limited to the two export formats plus a localized title, then hands creation
 * to the base factory; caller-supplied parameters go through unchanged.
 */
using System.Collections.Generic;
namespace TalraLio.Client.Infrastructure.Dialogs
{
    using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Infrastructure.Properties;
    using Talralio.Client.Common.Infrastructure.Interfaces;

    public class ExportAudioSaveFileDialogFactory : SaveFileDialogFactoryBase
    {
        private readonly ICollection<string> _supportedAudioFiles = new List<string>()
            {
                "selmeria",
                "wav",
            };

        public ExportAudioSaveFileDialogFactory(IFileExtensionHelper fileExtensionHelper)
            : base(fileExtensionHelper)
        {
        }

        public override ISaveFileDialog CreateDialog(ISaveFileDialogParameters parameters = null)
        {
            // Only a null argument is replaced; parameters with an empty or missing type list are
            // passed on as given.
            if (parameters == null)
            {
                parameters = new SaveFileDialogParameters
                    {
                        AllowedFileTypes = _supportedAudioFiles,
                        Title = Resources.Export,
                    };
            }

            return base.CreateDialog(parameters);
        }
    }
}
