/*
 * Exports a recording to PCM WAV through the conversion worker. WillRemoveSecurity reads the
 * source's protection flags and stores whether a password is needed. Export then either converts
 * at once or publishes a password prompt whose validation callback runs the conversion with the
 * entered password. The instance keeps that flag between the two calls, so WillRemoveSecurity must
 * be called on the same source before Export.
 */
using System;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Core;
using TalraLio.Audio.FileConverter.Structures;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Module.Recorder.Constants;

namespace TalraLio.Client.Module.Recorder.Helpers.Exporters
{
    /// <summary>
    /// Converts the source audio to PCM WAV, which drops its protection and encryption.
    /// </summary>
    public class WavExporter : IAudioExporter
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly ILoggerService _loggerService;
        private readonly IAudioConversionWorker _audioConversionWorker;

        /// <summary>
        /// Only WillRemoveSecurity sets this flag. It stays false until that method runs, so
        /// calling Export first converts with no password.
        /// </summary>
        private bool _isPasswordProtected;

        public WavExporter(
            IAudioConversionWorker audioConversionWorker,
            IEventAggregator eventAggregator,
            IErrorDispatcher errorDispatcher,
            ILoggerService loggerService)
        {
            _audioConversionWorker = audioConversionWorker;
            _eventAggregator = eventAggregator;
            _errorDispatcher = errorDispatcher;
            _loggerService = loggerService;
        }

        /// <summary>
        /// Must be called before Export, because it sets _isPasswordProtected, which Export reads.
        /// </summary>
        public bool WillRemoveSecurity(string sourcePath)
        {
            var protectionLevels = _audioConversionWorker.GetProtectionLevel(sourcePath);

            // The flags are tested bitwise, so a file can be both Protected and Encrypted. For
            // example, Protected|Encrypted makes both this flag and isEncrypted true.
            _isPasswordProtected =
                (protectionLevels & AudioProtectionLevels.Protected) == AudioProtectionLevels.Protected;

            var isEncrypted = (protectionLevels & AudioProtectionLevels.Encrypted) == AudioProtectionLevels.Encrypted;

            return _isPasswordProtected
                   || isEncrypted;
        }

        /// <summary>
        /// When the file is password protected, export happens only inside the password prompt's
        /// callback, so it finishes after this method returns.
        /// </summary>
        public void Export(string sourcePath, string exportPath)
        {
            if (_isPasswordProtected)
            {
                // The callback captures sourcePath and exportPath, so the conversion uses the
                // paths passed to this call even though it runs later.
                var passwordNotification = new PasswordInputNotification()
                {
                    Title = Resources.ClientTitle,
                    Caption = Properties.Resources.EnterPasswordCaption,
                    Content = Properties.Resources.EnterPasswordContent,
                    InputLabel = Properties.Resources.EnterPasswordInputLabel,
                    OkLabel = Properties.Resources.Export,
                    CancelLabel = Properties.Resources.Cancel,
                    ImageSource = "pack://application:,,,/TalraLio.Client.Module.Recorder;component/Resources/Export-Icon_48x48.png",
                    ValidationCallback = (password) => ExtractWavFromSelmeria(sourcePath, exportPath, password)
                };
                // Publishing only raises the prompt. The conversion runs only if a handler of
                // PasswordInputEvent invokes ValidationCallback with the typed password.
                _eventAggregator.GetEvent<PasswordInputEvent>().Publish(passwordNotification);
            }
            else
            {
                // Unprotected files, including ones that are only encrypted, are converted at once
                // with a null password.
                ExtractWavFromSelmeria(sourcePath, exportPath, null);
            }
        }

        /// <summary>
        /// Always returns true, so the password prompt is accepted even when the password was
        /// wrong. Failures are reported through the error dispatcher instead of being thrown.
        /// </summary>
        private bool ExtractWavFromSelmeria(string sourcePath, string exportPath, string password)
        {
            try
            {
                // The worker writes directly to exportPath, and the target format is always PCM
                // whatever the source format is.
                _audioConversionWorker.ExtractWavFromSelmeriaFile(sourcePath, exportPath, StandardWaveFormats.WAVE_FORMAT_PCM,
                    password);
            }
            catch (System.Security.SecurityException ex)
            {
                _loggerService.Error(ex);
                // A SecurityException is reported as an incorrect password, and no task model is
                // attached to the error.
                _errorDispatcher.DispatchTaskError(null, ErrorCode.WAV_EXPORT_INCORRECT_PASSWORD, TaskAction.Export);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                // Any other failure is reported as a generic export error.
                _errorDispatcher.DispatchTaskError(TaskAction.Export);
            }

            return true;
        }
    }
}
