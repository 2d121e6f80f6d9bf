using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.PrismEvents;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Interop2;
using Xunit;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// Job 5: the recorder engine's callbacks become the client's recording state (RecordingEvents is the
    /// handler the audio client registers with the engine).
    /// </summary>
    public class RecorderStateTests
    {
        [Fact]
        public void EngineButtonsChangeTheRecordingState()
        {
            var aggregator = new EventAggregator();
            var published = new List<State>();
            aggregator.GetEvent<AudioStateChangedEvent>().Subscribe(a => published.Add(a.State), ThreadOption.PublisherThread, true);
            var events = new RecordingEvents(aggregator);
            var raised = new List<State>();
            events.StateChanged += raised.Add;

            events.OnButtonDown(CommandType.BHCOMMAND_RECORD);
            events.OnButtonDown(CommandType.BHCOMMAND_STOP);
            events.OnButtonDown(CommandType.BHCOMMAND_PLAY);
            events.OnButtonDown(CommandType.BHCOMMAND_GOTOEND);

            Assert.Equal(new[] { State.Recording, State.Stopped, State.Playing }, raised.ToArray());
            Assert.Equal(raised.ToArray(), published.ToArray());
        }

        [Fact]
        public void InsertAndOverwriteCommandsSwitchTheRecordMode()
        {
            var events = new RecordingEvents(new EventAggregator());
            var modes = new List<RecordMode>();
            events.RecordModeChanged += modes.Add;

            events.OnCommand(CommandType.BHCOMMAND_INSERT);
            events.OnCommand(CommandType.BHCOMMAND_OVERWRITE);

            Assert.Equal(new[] { RecordMode.Insert, RecordMode.Overwrite }, modes.ToArray());
        }

        [Fact]
        public void LengthNeverFallsBehindThePositionAndRepeatsAreNotReported()
        {
            var events = new RecordingEvents(new EventAggregator());
            var lengths = new List<int>();
            var positions = new List<int>();
            events.LengthChanged += lengths.Add;
            events.PositionChanged += positions.Add;

            events.OnStateChanged(100, 120, 0, default(RecordingState));
            events.OnStateChanged(100, 120, 0, default(RecordingState));
            events.OnStateChanged(300, 150, 0, default(RecordingState));

            Assert.Equal(new[] { 120, 300 }, lengths.ToArray());
            Assert.Equal(new[] { 120, 150 }, positions.ToArray());
        }

        [Fact]
        public void AVolumeMeterDisposedBeforeTheNextRecordingIgnoresIt()
        {
            var events = new RecordingEvents(new EventAggregator());
            var meter = new VolumeEvents(events);
            meter.Dispose();

            var error = Record.Exception(() => events.OnButtonDown(CommandType.BHCOMMAND_RECORD));

            Assert.Null(error);
        }

        [Fact]
        public void ASettingsSubscriberCancellingItselfWhileNotifiedLetsTheOthersBeNotified()
        {
            var subscribers = new TalraLio.Client.Audio.Settings.Subscribers(new TalraLio.Client.Audio.Settings.SubscriberFactory());
            var notified = new List<string>();
            TalraLio.Client.Audio.Settings.ISettingsSubscriptionToken first = null;
            var firstCallback = new Callback(() => { notified.Add("first"); first.Cancel(); });
            var secondCallback = new Callback(() => notified.Add("second"));
            first = subscribers.New(firstCallback);
            subscribers.New(secondCallback);

            subscribers.Notify(default(TalraLio.Devices.Configuration.Enum.InteractiveNotifications), 1);

            Assert.Equal(new[] { "first", "second" }, notified.ToArray());
        }

        private sealed class Callback : TalraLio.Client.Audio.Settings.ISettingsChangedCallback
        {
            private readonly System.Action _onChanged;

            public Callback(System.Action onChanged) => _onChanged = onChanged;

            public void SettingsChangedCallback(TalraLio.Devices.Configuration.Enum.InteractiveNotifications notificationType, int value) => _onChanged();
        }
    }
}
