/*
 * Reads ambient settings for the UI and turns a finished ambient session into a new-task event.
 * SetupAmbient must run before the three properties are read; until then they hold false, false
 * and null. HandleAmbientResponse writes the audio to a temp file and turns the notes JSON into
 * HTML, then RTF, kept as an in-memory attachment. It renders the document JSON as HTML and
 * publishes all of this through NewTaskEvent. With null args it publishes a plain ambient task
 * instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;

namespace Talralio.Client.Module.Healthcare.Helpers
{
    public interface IHealthcareAmbientHandler
    {
        bool IsAmbientEnabled { get; }
        bool IsAmbientDefault { get; }
        string SelectedAudioDeviceName { get; }
        void SetupAmbient();
        void HandleAmbientResponse(OpenTaskAfterDocumentCreationEventArgs args); 
    }

    public class HealthcareAmbientHandler : IHealthcareAmbientHandler
    {
        private readonly ISession _session;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IRtfConverter _rtfConverter;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IAmbientEligibilityHelper _ambientEligibilityHelper;
        private readonly IHealthcareAmbientCortiFormatter _ambientCortiFormatter;
        /// <summary>
        /// The user settings service is resolved from the session here, so the session must already
        /// provide it when this handler is built.
        /// </summary>
        public HealthcareAmbientHandler(
            ISession session, 
            IEventAggregator eventAggregator, 
            IHealthcareAmbientCortiFormatter ambientCortiFormatter, 
            IDeviceSettingsService deviceSettingsService, 
            IRtfConverter rtfConverter, 
            IAmbientEligibilityHelper ambientEligibilityHelper)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if(rtfConverter == null)
                throw new ArgumentNullException(nameof(rtfConverter));

            if (ambientCortiFormatter == null)
                throw new ArgumentNullException(nameof(ambientCortiFormatter));

            if (deviceSettingsService == null)
                throw new ArgumentNullException(nameof(deviceSettingsService));

            if (ambientEligibilityHelper == null)
                throw new ArgumentNullException(nameof(ambientEligibilityHelper));

            _session = session;
            _eventAggregator = eventAggregator;
            _rtfConverter = rtfConverter;
            _ambientCortiFormatter = ambientCortiFormatter;
            _deviceSettingsService = deviceSettingsService;
            _ambientEligibilityHelper = ambientEligibilityHelper;
            _userSettingsService = session.GetService<IUserSettingsService>();
        }
        public bool IsAmbientEnabled { get; private set; }
        public bool IsAmbientDefault { get; private set; }
        public string SelectedAudioDeviceName { get; private set; }
        /// <summary>
        /// The eligibility check is not wrapped, so its exceptions reach the caller. Each settings
        /// read fails independently: a missing or unreadable setting becomes false or null rather
        /// than throwing.
        /// </summary>
        public void SetupAmbient() {
            IsAmbientEnabled = _ambientEligibilityHelper.CanCreateAmbientTask();

            try
            {
                IsAmbientDefault = _userSettingsService.GetLocalSetting<bool>("HCDefaultToAmbient");
            }
            catch
            {
                IsAmbientDefault = false;
            }

            try
            {
                IDeviceConfiguration deviceConfiguration = _deviceSettingsService.RetrieveSettings();
                SelectedAudioDeviceName = deviceConfiguration.SelectedRecordingDevice;
            }
            catch
            {
                SelectedAudioDeviceName = null;
            }
        }
        /// <summary>
        /// With args, the published event is the NewAmbientTaskEventArgs subtype, carrying the
        /// audio path (empty if nothing was written), the notes attachment lists and the rendered
        /// HTML.
        /// </summary>
        public void HandleAmbientResponse(OpenTaskAfterDocumentCreationEventArgs args)
        {
            if(args != null)
            {
                var audioFilePath = GenerateAudioFile(args.AudioFile);
                var (drops, attachments) = GenerateNotesAttachment(args.Notes);
                var transcription = GenerateTranscription(args.Document);

                _eventAggregator
                    .GetEvent<NewTaskEvent>()
                    .Publish(new NewAmbientTaskEventArgs
                    {
                        TaskType = TaskType.Ambient,
                        DropList = drops,
                        DropFileContents = attachments,
                        HealthcareAmbientTranscription = transcription,
                        HealthcareAmbientAudioFilePath = audioFilePath
                    }); 
                // Returning here keeps the plain NewTaskEventArgs below from also being published.
                return;
            }
            _eventAggregator
                .GetEvent<NewTaskEvent>()
                .Publish(new NewTaskEventArgs
                {
                    TaskType = TaskType.Ambient,
                });
        }
        /// <summary>
        /// Returns the written file's path, or an empty string when there is no audio or any step
        /// throws (the exception is logged). Only the first min(length, 64) bytes go to detection.
        /// Example: a 10-byte array passes all 10 bytes.
        /// </summary>
        private string GenerateAudioFile(byte[] audioFile)
        {
            string filePath = string.Empty;
            try
            {
                if (audioFile != null && audioFile.Length != 0)
                {
                    var ext = _ambientCortiFormatter.DetectAudioExtension(audioFile.AsMemory(0, Math.Min(audioFile.Length, 64)));
                    // Names carry a one-second timestamp plus a unique suffix, e.g.
                    // Dictation_20240101_120000_<guid>.wav, so each recording gets its own path.
                    var fileName = $"Dictation_{DateTime.UtcNow:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}{ext}";
                    filePath = Path.Combine(Path.GetTempPath(), fileName);

                    // The unique suffix means no earlier file has this name; one that did would be
                    // kept and its path returned.
                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, audioFile);
                    }
                }
            }
            catch (Exception ex)
            {
                _session.GetService<ILoggerService>()?.Error(ex);
                filePath = string.Empty;
            }

            return filePath;
        }

        /// <summary>
        /// Returns two parallel lists, which are either both empty or hold one file name and one
        /// stream. The stream's position is 0 so a reader starts at the beginning. GetNotesHtml may
        /// hand back the raw notes on a parse failure, and that text is converted to RTF as-is. The
        /// name has only second precision and no unique suffix.
        /// </summary>
        private (List<string> filenames, List<MemoryStream> attachments) GenerateNotesAttachment(string notes)
        {
            var attachments = new List<MemoryStream>();
            var filenames = new List<string>();

            if (!string.IsNullOrWhiteSpace(notes))
            {
                var html = _ambientCortiFormatter.GetNotesHtml(notes);
                var rtf = _rtfConverter.ConvertToRtf(html);
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(rtf)) { Position = 0 };
                filenames.Add($"Transcript_{DateTime.UtcNow:yyyyMMdd_HHmmss}.rtf");
                attachments.Add(stream);
            }

            return (filenames, attachments);
        }

        /// <summary>
        /// Null or empty input still gives the style-only HTML from GetDocumentHtml.
        /// </summary>
        private string GenerateTranscription(string document) => _ambientCortiFormatter.GetDocumentHtml(document);
    }
}
