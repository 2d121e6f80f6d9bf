/*
 * A recording that keeps the playback and navigation inherited from RecordingBase but refuses to
 * record or change record mode, throwing NotSupportedException for both.
 */
using System;

using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Infrastructure.States;

using API = TalraLio.Client.API;

namespace TalraLio.Client.Audio
{
    internal class ReadOnlyRecording : RecordingBase, IRecording, IReadonlyRecording
    {
        public ReadOnlyRecording(IBHCommandWrapper commandProcessor
            , IRecordingEvents recordingEvents
            , IMarshal marshaller
            , API.ILoggerService logger
            , ISettingsEventManager settingsEventManager)
            : base(commandProcessor, recordingEvents, marshaller, logger, settingsEventManager)
        {
        }

        /// <summary>
        /// Implemented explicitly, so Record is reachable only through an IRecording reference,
        /// where it still throws.
        /// </summary>
        void IRecording.Record()
        {
            throw new NotSupportedException("Record is not supported on a Read-Only Recording");
        }

        public bool PlaybackOnly => true;

        public RecordMode RecordMode
        {
            // Always reports Overwrite, the same mode RecordingBase starts in.
            get { return RecordMode.Overwrite; }
            set { throw new NotSupportedException("Setting RecordMode is not supported on a Read-Only Recording"); }
        }
    }
}
