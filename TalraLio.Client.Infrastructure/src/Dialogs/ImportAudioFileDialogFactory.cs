/*
 * Builds the open-file dialog for importing audio. With no parameters it supplies four importable
 * formats and a localized title. It also overrides the filter string so that one leading entry
 * matches all four audio types at once, followed by whatever entries the base factory builds.
 */
using System.Collections.Generic;
using System.Text;
namespace TalraLio.Client.Infrastructure.Dialogs
{
    using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Infrastructure.Properties;
    using Talralio.Client.Common.Infrastructure.Interfaces;

    public class ImportAudioFileDialogFactory : FileDialogFactoryBase
    {
        private readonly ICollection<string> _supportedAudioFiles = new List<string>()
            {
                "selmeria",
                "wav",
                "mp3",
                "wma",
            };

        public ImportAudioFileDialogFactory(IFileExtensionHelper fileExtensionHelper)
            : base(fileExtensionHelper)
        {
        }

        public override IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null)
        {
            // Only null triggers the defaults; a caller passing its own parameters must supply its
            // own type list.
            if (parameters == null)
            {
                parameters = new OpenFileDialogParameters
                    {
                        AllowedFileTypes = _supportedAudioFiles,
                        Title = Resources.Import,
                    };
            }

            return base.CreateDialog(parameters);
        }

        /// <summary>
        /// The combined entry is written first and always lists the same four types, even when
        /// extensionsToFilter is empty or names other types; the base output is appended directly
        /// after its closing pipe.
        /// </summary>
        protected override string BuildFilterString(ICollection<string> extensionsToFilter)
        {
            var audioExtensionFilterBuilder = new StringBuilder();
            // The combined entry names its extensions directly rather than reading
            // _supportedAudioFiles, so both places must change together. Example result start:
            // "All audio (.selmeria;.wav;.mp3;.wma)|*.selmeria;*.wav;*.mp3;*.wma|".
            audioExtensionFilterBuilder.AppendFormat("{0} (.{1};.{2};.{3};.{4})|*.{1};*.{2};*.{3};*.{4}|", Resources.AllAudioFiles, "selmeria", "wav", "mp3", "wma");
            audioExtensionFilterBuilder.Append(base.BuildFilterString(extensionsToFilter));

            return audioExtensionFilterBuilder.ToString();
        }
    }
}
