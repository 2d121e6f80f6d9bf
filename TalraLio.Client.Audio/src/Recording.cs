/*
 * The writable recording, which adds recording and insert/overwrite switching to the shared
 * transport in RecordingBase.
 */
using System;

using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Interop2;

using API = TalraLio.Client.API;

namespace TalraLio.Client.Audio
{
    internal class Recording : RecordingBase, IRecording
    {
        public Recording(IBHCommandWrapper commandProcessor
            , IRecordingEvents recordingEvents
            , IMarshal marshaller,
            API.ILoggerService logger, ISettingsEventManager settingsEventManager)
            : base(commandProcessor, recordingEvents, marshaller, logger, settingsEventManager)
        {
        }

        public void Record()
        {
            // Sent as a button press; _currentState changes only when the matching StateChanged
            // event arrives, not here.
            DoButtonDown(CommandType.BHCOMMAND_RECORD);
        }

        public bool PlaybackOnly => false;

        public RecordMode RecordMode
        {
            get { return _recordMode; }
            set
            {
                // The mode cannot change mid-recording; the check reads _currentState, which
                // follows StateChanged events.
                if (_currentState == State.Recording)
                {
                    throw new InvalidOperationException(string.Format("Cannot change record mode when in state {0}",
                        _currentState.ToString("G")));
                }

                // An unchanged value sends no command. A value matching neither case sends no
                // command but is still stored.
                if (_recordMode == value) return;

                switch (value)
                {
                    case RecordMode.Overwrite:
                        DoCommand(CommandType.BHCOMMAND_OVERWRITE);
                        break;
                    case RecordMode.Insert:
                        DoCommand(CommandType.BHCOMMAND_INSERT);
                        break;
                }

                _recordMode = value;
            }
        }

        void DoCommand(CommandType command)
        {
            try
            {
                // Failures are only logged, so the setter stores the new mode even when the
                // command failed.
                _commandProcessor.DoCommand(command);
            }
            catch (Exception ex)
            {
                LogException(ex, string.Format("DoCommand '{0}' failed", command.ToString("G")));
            }
        }
    }
}
