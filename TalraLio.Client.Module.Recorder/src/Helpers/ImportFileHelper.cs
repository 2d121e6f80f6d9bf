/*
 * Imports an audio file as a dictation in separate steps. The user picks a file through a dialog,
 * its extension is checked against a fixed list, and it is copied into the user's working
 * directory under a random-prefixed name. The copy is then converted to Selmeria with a codec
 * chosen by client type, and the working copy can be deleted. Each public step is independent, and
 * the out paths of one can feed the next. Failures come back as false, null or an ErrorCode rather
 * than exceptions, except for null constructor arguments, and the only mutable state is the cached
 * configuration-client flag.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using TalraLio.Audio.Conversion.Common;
    using TalraLio.Audio.Container.Selmeria.Models;
    using TalraLio.Audio.FileConverter;
    using TalraLio.Audio.FileConverter.Extensions;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Common.Wrappers;
    using IFileAccessor = TalraLio.Client.API.Common.Wrappers.IFileAccessor;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Audio.Interfaces;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Module.Recorder.Constants;
    using TalraLio.Core;
    using TalraLio.Interop2;

    public class ImportFileHelper : IImportFIleHelper
    {
        /// <summary>
        /// Entries are upper-case and include the leading dot, so an extension such as ".wav"
        /// matches ".WAV" once it is upper-cased.
        /// </summary>
        private readonly List<string> _supportedFileTypes = new List<string>(new[] { ".SELMERIA", ".WAV", ".WMA", ".MP3" });
        private readonly IOpenFileDialogFactory _openFileDialogFactory;
        private readonly ISession _session;
        private readonly IFileAccessor _fileAccessor;
        private readonly ICommsProtocolFactory _commsProtocolFactory;
        private readonly IMarshalUtilities _marshalUtilities;
        private readonly IAudioConversionWorker _audioConversionWorker;
        private readonly IAudioSettingsService _audioSettingsService;
        private readonly IUserService _userService;
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// Stays null until the comms protocol has answered successfully, which lets a failed query
        /// be retried.
        /// </summary>
        private bool? _isClientConfiguration;

        public ImportFileHelper(IOpenFileDialogFactory openFileDialogFactory, IFileAccessor fileAccessor, ISession session, ICommsProtocolFactory commsProtocolFactory, IMarshalUtilities marshalUtilities, IAudioConversionWorker audioConversionWorker)
        {
            // Injected dependencies are null-checked here, but the three services fetched from the
            // session below are not checked, so the session must supply them.
            _openFileDialogFactory = openFileDialogFactory ?? throw new ArgumentNullException("openFileDialogFactory");
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException("fileAccessor");
            _session = session ?? throw new ArgumentNullException("session");
            _commsProtocolFactory = commsProtocolFactory ?? throw new ArgumentNullException("commsProtocolFactory");
            _marshalUtilities = marshalUtilities ?? throw new ArgumentNullException("marshalUtilities");
            _audioConversionWorker = audioConversionWorker ?? throw new ArgumentNullException("audioConversionWorker");

            _audioSettingsService = session.GetService<IAudioSettingsService>();
            _userService = session.GetService<IUserService>();
            _loggerService = session.GetService<ILoggerService>();
        }

        public string SelectFileForImport()
        {
            var dialog = _openFileDialogFactory.CreateDialog();
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true yields the file name,
            // while false or null return null.
            if (result.HasValue && result.Value)
            {
                return dialog.FileName;
            }

            return null;
        }

        public bool ValidateFileType(string filePath, out string extension)
        {
            try
            {
                extension = _fileAccessor.GetExtension(filePath);
                // An out parameter cannot be captured in a lambda, so the extension is copied to a
                // local for the predicate below.
                var notOutExtension = extension;
                // Extensions are compared upper-cased; Contains also accepts a partial extension
                // such as ".MP".
                return _supportedFileTypes.Exists(x => !string.IsNullOrEmpty(notOutExtension) && x.Contains(notOutExtension.ToUpper()));
            }
            catch (Exception)
            {
                // Any exception while reading the extension reports the file as unsupported with
                // an empty extension, so the out value is always assigned.
                extension = string.Empty;
                return false;
            }
        }

        public bool CopyAudioFileToWorkingDirectory(string filePath, out string workingDirectoryFilePath)
        {
            // The out value is assigned before the try so every path defines it; if Copy throws,
            // it already holds the computed target path while the method returns false.
            workingDirectoryFilePath = null;

            try
            {
                // A random prefix keeps two imports of files with the same name from colliding in
                // the working directory.
                var fileName = _fileAccessor.GetRandomFileName() + _fileAccessor.GetFileName(filePath);
                // The target folder is looked up per call from the current session's user name, so
                // it follows whoever is logged in.
                var workingDirectory = _userService.GetWorkingDirectoryPath(_session.SessionInfo.UserInfo.UserName);
                workingDirectoryFilePath = Path.Combine(workingDirectory, fileName);
                _fileAccessor.Copy(filePath, workingDirectoryFilePath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public ErrorCode ConvertToSelmeria(string filePath, out string selmeriaFileName, out int dictationLength, out bool confidential)
        {
            // The outs are defaulted first, so every error return leaves zero length, a null file
            // name and not confidential.
            dictationLength = 0;
            confidential = false;
            selmeriaFileName = null;
            // The codec choice depends on whether this is the configuration client; unknown is
            // treated as configuration client.
            var codecName = _audioSettingsService.GetCodecName(!IsRunningClientConfiguration());
            try
            {
                var result = _audioConversionWorker.ConvertToSelmeria(filePath, codecName, null, false);
                switch (result.Result)
                {
                    // Both unconvertible results map to the unsupported-format error; any other
                    // non-success result, or an exception, maps to the conversion error.
                    case ConversionResult.NotConvertable:
                    case ConversionResult.NotSupported:
                        return ErrorCode.M_UnsupportedImportFormat;
                    case ConversionResult.Success:
                        // The length is taken in tenths of a second, the same unit the recovery
                        // helper stores for dictations.
                        dictationLength = result.AudioLengthInTenths();
                        selmeriaFileName = result.OutputFilePath;
                        // Protection is read from the converted Selmeria output, not from the
                        // imported source file.
                        var protLevel = _audioConversionWorker.GetProtectionLevel(selmeriaFileName);
                        // Only the Protected flag decides confidentiality; other protection bits
                        // are ignored.
                        confidential = (protLevel & AudioProtectionLevels.Protected) == AudioProtectionLevels.Protected;
                        return ErrorCode.NoError;
                    default:
                        return ErrorCode.M_UnableToConvertTo_Selmeria;
                }
            }
            catch
            {
                return ErrorCode.M_UnableToConvertTo_Selmeria;
            }
        }

        private bool IsRunningClientConfiguration()
        {
            // Result is cached once known; a failed query leaves it unset, so it is retried on the
            // next call.
            if (!_isClientConfiguration.HasValue)
            {
                IBHCommsProtocol commsProtocol = null;
                try
                {
                    commsProtocol = _commsProtocolFactory.Create();
                    // The answer comes back as an int, and only 1 counts as a configuration
                    // client.
                    commsProtocol.IsConfigurationClient(out var isConfigClient);
                    _isClientConfiguration = isConfigClient == 1;
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    if (commsProtocol != null)
                    {
                        // The COM object is released even when the query fails.
                        _marshalUtilities.ReleaseObject(commsProtocol);
                    }
                }
            }

            // If no query has succeeded yet, true is returned, so ConvertToSelmeria passes false
            // to GetCodecName.
            return _isClientConfiguration ?? true;
        }

        public void DeleteWorkingDirectoryFile(string filePath)
        {
            try
            {
                // A missing file is skipped silently, and a failed delete is logged with its path
                // instead of being rethrown.
                if (_fileAccessor.Exists(filePath))
                {
                    _fileAccessor.Delete(filePath);
                }
            }
            catch (Exception exception)
            {
                _loggerService.Error(exception, "Failed to remove temp file on import: " + filePath);
            }
        }
    }
}
