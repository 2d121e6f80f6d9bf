/*
 * Tests how RecordingEvents turns engine callbacks into state, record-mode, length and position
 * notifications. Further tests cover a disposed volume meter, a settings subscriber that cancels
 * itself during a notification, and the recorder error handler not deadlocking when the UI thread
 * deactivates it mid-report. The last test checks that AudioManager sends allowed-configuration
 * options to device settings each time user rights change. Each test builds its own aggregator and
 * Moq mocks, so tests share no state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.Audio;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Module.Recorder;
using TalraLio.Client.Module.Recorder.Helpers;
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
            // Subscribing on the publisher thread fills the list synchronously, so it can be
            // checked right after the calls. The true argument keeps the lambda strongly
            // referenced, so it cannot be collected mid-test.
            aggregator.GetEvent<AudioStateChangedEvent>().Subscribe(a => published.Add(a.State), ThreadOption.PublisherThread, true);
            var events = new RecordingEvents(aggregator);
            var raised = new List<State>();
            events.StateChanged += raised.Add;

            events.OnButtonDown(CommandType.BHCOMMAND_RECORD);
            events.OnButtonDown(CommandType.BHCOMMAND_STOP);
            events.OnButtonDown(CommandType.BHCOMMAND_PLAY);
            // Four buttons but three expected states: GOTOEND must not raise any state change.
            events.OnButtonDown(CommandType.BHCOMMAND_GOTOEND);

            Assert.Equal(new[] { State.Recording, State.Stopped, State.Playing }, raised.ToArray());
            // The aggregator event carries the same sequence as the StateChanged event.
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

            // Worked case from the expectations. With length 100 and position 120, the length is
            // reported as 120, raised up to the position. The identical repeat reports nothing.
            // With 300 and 150, the length is 300 and the position 150.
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
            // The meter is disposed before any recording starts. A later RECORD button press must
            // then not throw.
            meter.Dispose();

            // Record.Exception returns null when the action does not throw.
            var error = Record.Exception(() => events.OnButtonDown(CommandType.BHCOMMAND_RECORD));

            Assert.Null(error);
        }

        [Fact]
        public void ASettingsSubscriberCancellingItselfWhileNotifiedLetsTheOthersBeNotified()
        {
            var subscribers = new TalraLio.Client.Audio.Settings.Subscribers(new TalraLio.Client.Audio.Settings.SubscriberFactory());
            var notified = new List<string>();
            // Declared first so the lambda captures the variable, which is assigned before Notify
            // runs.
            TalraLio.Client.Audio.Settings.ISettingsSubscriptionToken first = null;
            var firstCallback = new Callback(() => { notified.Add("first"); first.Cancel(); });
            var secondCallback = new Callback(() => notified.Add("second"));
            first = subscribers.New(firstCallback);
            subscribers.New(secondCallback);

            // The first callback cancels its own token during this call. The second must still be
            // notified, so Notify has to tolerate the subscriber list changing while it runs.
            subscribers.Notify(default(TalraLio.Devices.Configuration.Enum.InteractiveNotifications), 1);

            Assert.Equal(new[] { "first", "second" }, notified.ToArray());
        }

        [Fact]
        public void AnAudioErrorShownWhileTheUiThreadDeactivatesTheErrorHandlerDoesNotHang()
        {
            // The UI thread runs queued work in order, as a dispatcher does. The notification itself needs the
            // recorder module's resources, which do not load under Mono, so it is collected rather than run.
            var ui = new BlockingCollection<Action>();
            // The background thread stands in for the UI thread and runs queued actions one at a
            // time. IsBackground stops the leftover thread from keeping the process alive.
            new Thread(() => { foreach (var work in ui.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
            var handedToUi = new List<Action>();
            var reporting = new ManualResetEventSlim();
            var dispatcher = new Mock<IApplicationDispatcherWrapper>();
            // Mimics a synchronous dispatcher Invoke: it records the action, signals that
            // reporting has begun, then blocks the caller until the UI queue has run everything
            // queued before it. The recorded action itself is never run.
            dispatcher.Setup(d => d.Invoke(It.IsAny<Action>())).Callback<Action>(action =>
            {
                handedToUi.Add(action);
                reporting.Set();
                var reached = new ManualResetEventSlim();
                ui.Add(() => reached.Set());
                reached.Wait();
            });
            // BeginInvoke only records the action and signals; it never waits for the UI thread.
            dispatcher.Setup(d => d.BeginInvoke(It.IsAny<Action>())).Callback<Action>(action => { handedToUi.Add(action); reporting.Set(); });
            // The handler type is looked up by its full name in RecorderModule's assembly.
            // Activator passes the mocks in constructor order.
            var handlerType = typeof(RecorderModule).Assembly.GetType("TalraLio.Client.Module.Recorder.Helpers.RecorderErrorHandler");
            var handler = (IRecorderErrorHandler)Activator.CreateInstance(handlerType, new Mock<IErrorHandlerProvider>().Object,
                new Mock<INotificationService>().Object, new AudioUtilities(), dispatcher.Object, new EventAggregator());
            handler.Activate();

            // The task window is deactivated on the UI thread while the engine reports an error.
            var deactivated = new ManualResetEventSlim();
            // The UI work waits until the handler has reached the dispatcher, so Deactivate runs
            // on the UI thread while DisplayError is still in progress.
            ui.Add(() => { reporting.Wait(); handler.Deactivate(); deactivated.Set(); });
            var reported = Task.Run(() => handler.DisplayError("The audio engine stopped", 0));

            // The timeouts turn a deadlock between the reporting thread and the UI thread into a
            // test failure instead of a hang.
            Assert.True(reported.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(deactivated.Wait(TimeSpan.FromSeconds(10)));
            // Exactly one action may reach the dispatcher for the one error.
            Assert.Single(handedToUi);
        }

        [Fact]
        public void GainingTheNewFileRightAloneSendsTheWorkTypeOptionToTheDevices()
        {
            var rights = new Mock<TalraLio.Client.API.Services.Interfaces.IUserRightService>();
            var sent = new List<int>();
            var settings = new Mock<TalraLio.Devices.Configuration.Services.IDeviceSettingsService>();
            // SetupProperty makes Options a tracked get/set property on the mocked configuration,
            // starting at 0.
            settings.Setup(s => s.RetrieveSettings()).Returns(new Mock<TalraLio.Devices.Configuration.Model.IDeviceConfiguration>().SetupProperty(c => c.Options).Object);
            // Each UpdateSettings call records the Options value at that moment.
            settings.Setup(s => s.UpdateSettings(It.IsAny<TalraLio.Devices.Configuration.Model.IDeviceConfiguration>())).Callback<TalraLio.Devices.Configuration.Model.IDeviceConfiguration>(c => sent.Add(c.Options));
            var devices = new Mock<TalraLio.Devices.Configuration.IDevicesProvider>();
            devices.Setup(d => d.DeviceSettingsService).Returns(settings.Object);
            new AudioManager(new Mock<IRecorder>().Object, new Mock<IBHConfigurationFactory>().Object, new Mock<TalraLio.Client.Common.Configuration.IConfigEditor>().Object,
                new Mock<TalraLio.Client.Audio.Wrappers.IMarshal>().Object, new Mock<ICommsProtocolFactory>().Object, devices.Object,
                new FakeSession(rights.Object, new Mock<TalraLio.Client.API.Services.Interfaces.IAudioSettingsService>().Object, new Mock<TalraLio.Client.API.ILoggerService>().Object));

            // UserHasRight is not set up yet, so Moq answers false and only RECORD is expected.
            // After FileNew is granted, the next raise is expected to add WORK_TYPE.
            rights.Raise(r => r.RightsModified += null, (object)null);
            rights.Setup(r => r.UserHasRight(TalraLio.NetCommon.PelriRo.UserRights.FileNew)).Returns(true);
            rights.Raise(r => r.RightsModified += null, (object)null);

            Assert.Equal(new[] { AllowedConfiguration.RECORD, AllowedConfiguration.RECORD | AllowedConfiguration.WORK_TYPE }, sent.ToArray());
        }

        /// <summary>
        /// Adapts a plain action to the settings callback interface. The notification type and
        /// value are ignored.
        /// </summary>
        private sealed class Callback : TalraLio.Client.Audio.Settings.ISettingsChangedCallback
        {
            private readonly System.Action _onChanged;

            public Callback(System.Action onChanged) => _onChanged = onChanged;

            public void SettingsChangedCallback(TalraLio.Devices.Configuration.Enum.InteractiveNotifications notificationType, int value) => _onChanged();
        }
    }
}
