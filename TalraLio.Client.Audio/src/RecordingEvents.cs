/*
 * Receives callbacks from the command wrapper and turns them into .NET events and Prism
 * event-aggregator publications. Subscribe and Unsubscribe register this object as the wrapper's
 * handler. OnButtonDown maps button commands to State values, and OnCommand maps mode commands and
 * BHCOMMAND_EOL. OnStateChanged reports timeline, length, position and volume, suppressing repeats
 * by comparing against the last values seen.
 */
using System;

using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.PrismEvents;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Interop2;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio
{
    internal class RecordingEvents : IRecordingEvents, IEventsSubscription, IBHCommandEvents
    {
        /// <summary>
        /// Initialised with an empty delegate so it can be raised without a null check; the other
        /// events start null and are checked before raising.
        /// </summary>
        public event Action<State> StateChanged = delegate { };
        public event Action<RecordMode> RecordModeChanged;
        public event Action<int> LengthChanged;
        public event Action<int> PositionChanged;
        public event Action<int> VolumeChanged;
        public event Action<AudioTimelineModel> TimelineChanged;

        #region Fields

        /// <summary>
        /// Last values seen by OnStateChanged, both starting at 0; used to skip unchanged
        /// notifications.
        /// </summary>
        private int _lastPosition;
        private int _lastLength;

        private readonly IEventAggregator _eventAggregator;
        #endregion

        #region c'tor

        public RecordingEvents(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        #endregion

        #region IEventsSubscription

        public void Subscribe(IBHCommandWrapper command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // No harm in doing this twice - if windows moves the object we will still fire the events correctly
            try
            {
                command.RegisterCommandEventHandler(this);
            }
            catch (Exception)
            {
                // Any registration failure surfaces as AudioException, which RecordingBase's
                // constructor lets propagate.
                throw new AudioException("Failed to register command event handler");
            }
        }

        public void Unsubscribe(IBHCommandWrapper command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // No harm in doing this twice - if windows moves the object we will still fire the events correctly
            try
            {
                command.UnregisterCommandEventHandler(this);
            }
            catch (Exception ex)
            {
                // Wrapped with the original as inner exception; RecordingBase.Dispose catches and
                // logs it.
                throw new AudioException("Failed to unregister command event handler", ex);
            }
        }

        #endregion

        #region IBHCommandEvents Members

        public void Connect(IBHCommand pICommand)
        {
        }

        public void Disconnect()
        {
        }

        public void OnCommand(CommandType command)
        {
            switch (command)
            {
                case CommandType.BHCOMMAND_INSERT:
                    RecordModeChanged?.Invoke(RecordMode.Insert);
                    break;
                case CommandType.BHCOMMAND_OVERWRITE:
                    RecordModeChanged?.Invoke(RecordMode.Overwrite);
                    break;
                case CommandType.BHCOMMAND_EOL:
                    // Publishes an empty RecorderSendEventArgs to the aggregator; any other
                    // command is ignored.
                    _eventAggregator.GetEvent<RecorderSendEvent>().Publish(new RecorderSendEventArgs());
                    break;
            }
        }

        public void OnButtonDown(CommandType command)
        {
            if (StateChanged == null)
            {
                return;
            }

            // Only these five buttons change state. Other commands, such as the jumps to start or
            // end, fire nothing, so State stays as it was.
            switch (command)
            {
                case CommandType.BHCOMMAND_RECORD:
                    SendStateChanged(State.Recording);
                    break;
                case CommandType.BHCOMMAND_STOP:
                    SendStateChanged(State.Stopped);
                    break;
                case CommandType.BHCOMMAND_PLAY:
                    SendStateChanged(State.Playing);
                    break;
                case CommandType.BHCOMMAND_REWIND:
                    SendStateChanged(State.Rewinding);
                    break;
                case CommandType.BHCOMMAND_FASTFORWARD:
                    SendStateChanged(State.FastForwarding);
                    break;
            }
        }

        public void OnButtonUp(CommandType command)
        {
            // not supported
        }

        public void OnLengthChanged(int length)
        {
        }

        public void OnPositionChanged(int position)
        {
        }

        public void OnStateChanged(int length, int position, uint volume, RecordingState vorState)
        {
            // Length is raised to position when it lags, keeping the position inside the timeline;
            // for example, length 100 with position 120 is reported as 120.
            length = length < position ? position : length;
            
            if (TimelineChanged != null)
            {
                // Fires if either value changed. For example, position moving from 50 to 60 with
                // length unchanged at 200 raises TimelineChanged and PositionChanged but not
                // LengthChanged.
                if (_lastPosition != position || _lastLength != length)
                {
                    TimelineChanged(new AudioTimelineModel(position, length));
                }
            }

            if (LengthChanged != null)
            {
                if (_lastLength != length)
                {
                    LengthChanged(length);
                }
            }

            if (PositionChanged != null)
            {
                if (_lastPosition != position)
                {
                    PositionChanged(position);

                    // The aggregator publication sits inside the PositionChanged null check, so
                    // with no subscriber to that event no AudioPositionChangedEvent is published.
                    _eventAggregator.GetEvent<AudioPositionChangedEvent>().Publish(new AudioPositionChangedEventArgs { Position = position});
                }
            }

            if (VolumeChanged != null)
            {
                // Volume is raised on every callback with no change filter; the uint is cast to
                // int.
                VolumeChanged((int) volume);
            }

            // The last values update even when no handlers are attached, so a handler added later
            // sees only subsequent changes.
            _lastLength = length;
            _lastPosition = position;
        }

        #endregion

        private void SendStateChanged(State state)
        {
            // The aggregator publish is issued before the local StateChanged event is raised.
            _eventAggregator.GetEvent<AudioStateChangedEvent>().Publish(new AudioStateChangedEventArgs{State = state});
            StateChanged(state);
        }
    }
}
