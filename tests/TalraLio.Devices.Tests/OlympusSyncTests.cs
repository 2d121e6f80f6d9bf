/*
 * Tests DVRSyncDriver against an OlympusRecorder connected through OlympusHardware. The recorder's
 * built-in media is a temp folder holding generated WAV files. The constructor writes the registry
 * settings for the target wave format and turns off length validation, then creates and adds the
 * folder. Dispose disconnects the recorder and deletes the folder. xUnit builds a new instance for
 * each test, so every test gets its own folder. The tests then check the dictation count, the
 * title, the conversion of a download, the cleanup on acknowledgement, the priority property, and
 * closing after a control driver has come and gone.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.Win32;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.CommonInterfaces;
using TalraLio.Devices.Olympus;
using TalraLio.Interop2.SoltaRel;
using Xunit;

namespace TalraLio.Devices.Tests
{
    public class OlympusSyncTests : IDisposable
    {
        // The sync host: told how many dictations there are and how far each download has got.
        private class SyncHost : IBHSyncControl
        {
            /// <summary>
            /// Starts at -1, so the assertion can tell a driver that never reported apart from one
            /// that reported zero.
            /// </summary>
            public int DictationsAvailable = -1;
            /// <summary>
            /// A concurrent queue accepts progress calls from any thread.
            /// </summary>
            public readonly ConcurrentQueue<uint> Progress = new ConcurrentQueue<uint>();
            public void NewDictationsAvailable(int dictationCount) { DictationsAvailable = dictationCount; }
            public void DownloadProgress(uint percentage, uint dictationIndex) { Progress.Enqueue(percentage); }
        }

        private readonly string _deviceRoot = Path.Combine(Path.GetTempPath(), "dvr-" + Guid.NewGuid().ToString("N"));
        private readonly OlympusRecorder _recorder = new OlympusRecorder(oaDeviceType.OA_DEVICE_DVR);

        public OlympusSyncTests()
        {
            // The writes go to the real CurrentUser and LocalMachine registry hives.
            var registry = new RegistryAccessor();
            // Target format of downloads: 8 kHz 16-bit mono PCM, chosen by name as the recorder's default codec.
            registry.WriteBinary(Registry.CurrentUser, @"Software\Microsoft\Multimedia\Audio\WaveFormats", "Test PCM 8kHz",
                new byte[] { 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x80, 0x3E, 0, 0, 2, 0, 16, 0, 0, 0 });
            registry.Write(Registry.CurrentUser, @"Software\TalraLio\BHRecorder", "DefaultLocalCodec", "Test PCM 8kHz");
            // The length check reads the file through winmm (Windows only): switched off by its setting.
            registry.WriteDword(Registry.LocalMachine, @"SOFTWARE\TalraLio\DeviceSync\Settings", "ValidateAudioLengthOnImport", 0);

            // The folder is created before it is added as the recorder's built-in media.
            Directory.CreateDirectory(_deviceRoot);
            _recorder.AddMedia(oaMediaType.OA_MEDIATYPE_BUILTIN, _deviceRoot);
        }

        public void Dispose()
        {
            OlympusHardware.Disconnect(_recorder);
            Directory.Delete(_deviceRoot, true);
        }

        /// <summary>
        /// Writes a 44-byte canonical header, then 16-bit mono PCM samples of a 440 Hz sine, and
        /// adds the file to folder A. The RIFF size is 36 plus the data bytes. The byte rate is
        /// sampleRate*2 and the block align is 2.
        /// </summary>
        private OlympusFile PlaceWaveFile(string name, int sampleRate, int samples)
        {
            string path = Path.Combine(_deviceRoot, name);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + samples * 2); writer.Write("WAVE".ToCharArray());
                writer.Write("fmt ".ToCharArray()); writer.Write(16); writer.Write((short)1); writer.Write((short)1);
                writer.Write(sampleRate); writer.Write(sampleRate * 2); writer.Write((short)2); writer.Write((short)16);
                writer.Write("data".ToCharArray()); writer.Write(samples * 2);
                for (int i = 0; i < samples; i++)
                {
                    // An amplitude of 10000 stays within the short range.
                    writer.Write((short)(10000 * Math.Sin(2 * Math.PI * 440 * i / sampleRate)));
                }
            }
            // The length is in milliseconds. For example, 8000 samples at 16000 Hz gives 500. The
            // 1000L keeps the multiplication in long arithmetic.
            var file = new OlympusFile(path, oaAudioQuality.OA_AUDIO_QUALITY_PCM, (uint)(samples * 1000L / sampleRate));
            _recorder.AddFile(oaMediaType.OA_MEDIATYPE_BUILTIN, oaDeviceFolder.OA_DEVICE_FOLDER_A, file);
            return file;
        }

        private static void Close(DVRSyncDriver driver)
        {
            try
            {
                driver.CloseRemoteDevice();
            }
            catch (ArgumentException)
            {
                // The worker releases the device as the COM object it is in the program; the stand-in's is managed.
            }
        }

        [Fact]
        public void AFileOnTheRecorderIsListedDownloadedInTheTargetFormatAndCleanedUp()
        {
            // 8000 samples at 16 kHz is 0.5 s. Converted to 8 kHz 16-bit mono, that is 4000
            // samples, or 8000 data bytes, as checked below.
            var file = PlaceWaveFile("DS0001.WAV", 16000, 8000);
            file.AddOptionItem("Barcode", "123");
            OlympusHardware.Connect(_recorder);
            var host = new SyncHost();
            var driver = new DVRSyncDriver();
            try
            {
                driver.InitialiseWithEncryption(Path.GetTempPath(), host, new DEVICESYNC_CONFIG(), string.Empty);
                driver.OpenRemoteDevice();

                // One file on the recorder gives one dictation. Dictations are addressed from
                // index 1.
                Assert.Equal(1, host.DictationsAvailable);
                driver.GetDictationTitle(1, out string title);
                // The expected title joins the folder, the file name without its extension, and
                // the option item as name:value.
                Assert.Equal("Folder A - DS0001 - Barcode:123", title);

                driver.RetrieveDictation(1, out string downloaded, out string length);

                Assert.NotNull(length);
                using (var reader = new BinaryReader(File.OpenRead(downloaded)))
                {
                    // Skipping 24 bytes reaches the sample rate field of a canonical header.
                    // Skipping 12 more (byte rate, block align, bits, "data") reaches the data
                    // size.
                    reader.ReadBytes(24);
                    Assert.Equal(8000, reader.ReadInt32()); // sample rate
                    reader.ReadBytes(12);
                    Assert.Equal(8000, reader.ReadInt32()); // data bytes: 0.5 s of 8 kHz 16-bit mono
                }
                // The host must have received a progress report of 100.
                Assert.Contains(100u, host.Progress);

                driver.DownloadAcknowledged();
                // Acknowledging removes the downloaded copy, while the file on the recorder's
                // media stays.
                Assert.False(File.Exists(downloaded));
                Assert.True(File.Exists(file.FileFullPath));
            }
            finally
            {
                // In finally, so the device is closed even when an assertion fails.
                Close(driver);
            }
        }

        [Fact]
        public void TheSyncDriverStillHasItsDeviceManagerAfterTheControlDriverDisconnects()
        {
            var driver = new DVRSyncDriver();
            // This test places no files and never connects the recorder.
            driver.Initialise(Path.GetTempPath(), new SyncHost(), new DEVICESYNC_CONFIG());
            driver.OpenRemoteDevice();
            // A dictation's control driver in the same program comes and goes; the manager they share is left running.
            var control = new DVRControlDriver();
            // The control driver is connected with no host.
            control.Connect(null);
            control.Disconnect();

            // This call is not made through the Close helper, so an ArgumentException would fail
            // this test too.
            Assert.Null(Record.Exception(() => driver.CloseRemoteDevice()));
        }

        [Fact]
        public void AHighPriorityDictationIsReportedWithPriorityEight()
        {
            // Two 100 ms files. The assertions below read DS0002 as dictation 1 and DS0003 as
            // dictation 2.
            var normal = PlaceWaveFile("DS0002.WAV", 8000, 800);
            var urgent = PlaceWaveFile("DS0003.WAV", 8000, 800);
            urgent.DssPriority = oaDssPriorityStatus.OA_DSS_PRIORITYSTATUS_HIGH;
            OlympusHardware.Connect(_recorder);
            var driver = new DVRSyncDriver();
            try
            {
                driver.Initialise(Path.GetTempPath(), new SyncHost(), new DEVICESYNC_CONFIG());
                driver.OpenRemoteDevice();

                // The assertions treat property 1 as the priority: "0" for normal and "8" for
                // high.
                driver.GetDictationProperty(1, 1, out string first);
                driver.GetDictationProperty(2, 1, out string second);

                Assert.Equal("0", first);
                Assert.Equal("8", second);
            }
            finally
            {
                Close(driver);
            }
        }
    }
}
