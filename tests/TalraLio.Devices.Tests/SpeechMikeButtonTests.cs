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

        // Plugs in a SpeechMike, connects the driver to the recorder side, presses the buttons and returns the first
        // two commands the recorder received.
        private static string[] Press(int deviceId, CONFIGURATION_DATA configuration, params spmControlDeviceEvent[] buttons)
        {
            var device = SpeechMikeHardware.PlugIn(deviceId);
            var driver = new BHPhilipsSpeechMike3();
            var recorder = new RecorderCommands();
            try
            {
                driver.SetConfiguration(ref configuration);
                driver.Connect(recorder);

                foreach (var button in buttons)
                {
                    SpeechMikeHardware.Press(device, button);
                }

                Assert.True(recorder.Received.TryTake(out var first, 5000));
                Assert.True(recorder.Received.TryTake(out var second, 5000));
                return new[] { first, second };
            }
            finally
            {
                Disconnect(driver);
                SpeechMikeHardware.Unplug(device);
            }
        }

        [Fact]
        public void AButtonPressedOnTheSpeechMikeReachesTheRecorder()
        {
            // Terminal client: events are handed on from the driver's own thread (no window needed).
            var received = Press(7, new CONFIGURATION_DATA { CitrixConfiguration = 2, SM_EOL = 2 },
                spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_START_STOP_BTN, spmControlDeviceEvent.spmEVENT_BUTTON_UP_START_STOP_BTN);

            Assert.Equal("down " + CommandType.btnPlayStop, received[0]);
            Assert.Equal("up " + CommandType.btnPlayStop, received[1]);
        }

        [Fact]
        public void TheSpeakerButtonAndFastForwardSendTheCommandsTheRecorderKnows()
        {
            var received = Press(9, new CONFIGURATION_DATA { CitrixConfiguration = 2, SM_EOL = 1 },
                spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_FF_BTN, spmControlDeviceEvent.spmEVENT_BUTTON_UP_SPEAKER_BTN);

            // The recorder's events read BHCOMMAND_EOL as the send (RecorderSendEvent).
            Assert.Equal("down " + CommandType.BHCOMMAND_FASTFORWARD, received[0]);
            Assert.Equal("command " + CommandType.BHCOMMAND_EOL, received[1]);
        }

        [Fact]
        public void TheMenuButtonTogglesInsertModeOnTheRecorder()
        {
            var received = Press(8, new CONFIGURATION_DATA { CitrixConfiguration = 2 },
                spmControlDeviceEvent.spmEVENT_BUTTON_UP_MENU_ALL_BTN, spmControlDeviceEvent.spmEVENT_BUTTON_UP_MENU_ALL_BTN);

            Assert.Equal("command " + CommandType.cmdInsModeOn, received[0]);
            Assert.Equal("command " + CommandType.cmdInsModeOff, received[1]);
        }
    }
}
