using System.Collections.Concurrent;
using System.Threading;
using PIA.SpMikeCtrl;
using TalraLio.Devices.PhilipsSpeechMike;
using TalraLio.Interop2;
using Xunit;

namespace TalraLio.Devices.Tests
{
    public class SpeechMikeButtonTests
    {
        // The recorder side the driver is connected to: records the commands it is sent.
        private class RecorderCommands : IBHCommand
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public void DoButtonDown(CommandType command) { Received.Add("down " + command); }
            public void DoButtonUp(CommandType command) { Received.Add("up " + command); }
            public void DoCommand(CommandType command) { Received.Add("command " + command); }
            public void Open(string bstrFile) { }
            public void New(string bstrFile) { }
            public void Close() { }
            public void RegisterCommandEventHandler(IBHCommandEvents pIEvents) { }
            public void UnregisterCommandEventHandler(IBHCommandEvents pIEvents) { }
            public void GetLength(ref int pLength) { }
            public void SetPosition(int Position) { }
            public void GetPosition(ref int pPosition) { }
            public void GetState(ref int pLength, ref int pPosition, ref int pVolume, ref RecordingState pVORState) { }
            public void SetReadOnly(int newVal) { }
            public void GetReadOnly(ref int pVal) { }
            public void Import() { }
            public void Export() { }
            public void ImportFile(string FromFile, string ToFile) { }
        }

        // Disconnect stops the worker, then releases the recorder as the COM object it is in the program;
        // the managed test recorder is none, so that last step reports it.
        private static void Disconnect(BHPhilipsSpeechMike3 driver)
        {
            try
            {
                driver.Disconnect();
            }
            catch (System.ArgumentException)
            {
            }
        }

        [Fact]
        public void AButtonPressedOnTheSpeechMikeReachesTheRecorder()
        {
            var device = SpeechMikeHardware.PlugIn(7);
            var driver = new BHPhilipsSpeechMike3();
            var recorder = new RecorderCommands();
            try
            {
                // Terminal client: events are handed on from the driver's own thread (no window needed).
                var configuration = new CONFIGURATION_DATA { CitrixConfiguration = 2, SM_EOL = 2 };
                driver.SetConfiguration(ref configuration);
                driver.Connect(recorder);

                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_START_STOP_BTN);
                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_UP_START_STOP_BTN);

                Assert.True(recorder.Received.TryTake(out var first, 5000));
                Assert.Equal("down " + CommandType.btnPlayStop, first);
                Assert.True(recorder.Received.TryTake(out var second, 5000));
                Assert.Equal("up " + CommandType.btnPlayStop, second);
            }
            finally
            {
                Disconnect(driver);
                SpeechMikeHardware.Unplug(device);
            }
        }

        [Fact]
        public void TheSpeakerButtonAndFastForwardSendTheCommandsTheRecorderKnows()
        {
            var device = SpeechMikeHardware.PlugIn(9);
            var driver = new BHPhilipsSpeechMike3();
            var recorder = new RecorderCommands();
            try
            {
                var configuration = new CONFIGURATION_DATA { CitrixConfiguration = 2, SM_EOL = 1 };
                driver.SetConfiguration(ref configuration);
                driver.Connect(recorder);

                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_FF_BTN);
                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_UP_SPEAKER_BTN);

                // The recorder's events read BHCOMMAND_EOL as the send (RecorderSendEvent).
                Assert.True(recorder.Received.TryTake(out var first, 5000));
                Assert.Equal("down " + CommandType.BHCOMMAND_FASTFORWARD, first);
                Assert.True(recorder.Received.TryTake(out var second, 5000));
                Assert.Equal("command " + CommandType.BHCOMMAND_EOL, second);
            }
            finally
            {
                Disconnect(driver);
                SpeechMikeHardware.Unplug(device);
            }
        }

        [Fact]
        public void TheMenuButtonTogglesInsertModeOnTheRecorder()
        {
            var device = SpeechMikeHardware.PlugIn(8);
            var driver = new BHPhilipsSpeechMike3();
            var recorder = new RecorderCommands();
            try
            {
                var configuration = new CONFIGURATION_DATA { CitrixConfiguration = 2 };
                driver.SetConfiguration(ref configuration);
                driver.Connect(recorder);

                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_UP_MENU_ALL_BTN);
                SpeechMikeHardware.Press(device, spmControlDeviceEvent.spmEVENT_BUTTON_UP_MENU_ALL_BTN);

                Assert.True(recorder.Received.TryTake(out var first, 5000));
                Assert.Equal("command " + CommandType.cmdInsModeOn, first);
                Assert.True(recorder.Received.TryTake(out var second, 5000));
                Assert.Equal("command " + CommandType.cmdInsModeOff, second);
            }
            finally
            {
                Disconnect(driver);
                SpeechMikeHardware.Unplug(device);
            }
        }
    }
}
