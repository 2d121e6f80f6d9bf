/*
 * Exercises the recorder's export path on temp files. A WAV built from test samples is converted
 * into a dictation container under site security, then exported back to WAV or copied. Each test
 * gets its own random temp folder, which Dispose deletes. Worker builds an AudioConversionWorker
 * over a session whose security service returns site data and over ManagerProvider, and Dictation
 * uses it to make the container. Tests compare exported PCM bytes with the source samples, add a
 * password to check protection and extraction, and check which exporter the factory picks for a
 * target path.
 */
using System;
using TalraLio.Audio.Tests;
using System.IO;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter;
using TalraLio.Audio.FileConverter.NAudio;
using TalraLio.Audio.FileConverter.NAudio.Wrappers;
using TalraLio.Audio.FileConverter.Wav;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Module.Recorder.Constants;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Helpers.Exporters;
using Xunit;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// The recorder's export of a dictation (a SELMERIA container) to WAV, through the module's own
    /// conversion worker and the audio parts' conversion manager.
    /// </summary>
    public class ExporterTests : IDisposable
    {
        private static readonly byte[] SiteId = Enumerable.Range(7, 32).Select(i => (byte)i).ToArray();
        /// <summary>
        /// A new folder for each test instance, because xUnit creates one instance per test.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Hands out the conversion manager as ConversionManager's own constructor joins it, except that
        /// the NAudio converter is made without starting Media Foundation (absent under Mono).
        /// </summary>
        internal class ManagerProvider : IConversionManagerProvider
        {
            public IConversionManager CreateConversionManger()
            {
                var logger = new Mock<IAudioEventLogger>().Object;
                var fileUtilities = new FileUtilities();
                var naudio = new AudioConverter(new ConversionBuilder(), new FileAccessor(), new AcmWrapper(),
                    new WaveFileWriterFactory(), new WaveStreamFactory(), new MediaFoundationEncoderWrapper());
                var wavConverter = new WavConverter(fileUtilities, AudioCommon.Instance, naudio, new FileAccessor(), logger);
                var wavToSelmeria = new WavToSelmeriaConverter(wavConverter, AudioCommon.Instance, fileUtilities, new WaveStreamProvider());
                return new ConversionManager(wavToSelmeria, fileUtilities, logger, new WaveStreamProvider(), new AudioConverterFactory(), AudioCommon.Instance);
            }
        }

        /// <summary>
        /// Each call builds a new session with the same site data, so a dictation made through one
        /// worker is read through another.
        /// </summary>
        private static ISession Session()
        {
            var security = new Mock<ISecurityService>();
            security.Setup(s => s.GetSiteData()).Returns(new SiteData { SiteId = SiteId, EncryptionMode = (int)EncryptionMode.Site });
            return new FakeSession(security.Object);
        }

        private AudioConversionWorker Worker() => new AudioConversionWorker(Session(), new ManagerProvider());

        private string Dictation(short[] samples)
        {
            var wavPath = Path.Combine(_dir, "import.wav");
            File.WriteAllBytes(wavPath, TestAudio.Wav(samples));
            // Conversion must report Success; its OutputFilePath is the dictation the test works
            // on.
            var result = Worker().ConvertToSelmeria(wavPath, "NO CODEC");
            Assert.Equal(ConversionResult.Success, result.Result);
            return result.OutputFilePath;
        }

        [Fact]
        public void DictationExportsToWavWithTheSameSamples()
        {
            var samples = TestAudio.Samples(4000);
            var dictation = Dictation(samples);
            var errors = new Mock<IErrorDispatcher>();
            var exporter = new WavExporter(Worker(), new EventAggregator(), errors.Object, new Mock<ILoggerService>().Object);
            var exportPath = Path.Combine(_dir, "export.wav");

            // Called before Export, the order these tests follow; its result is not checked here.
            exporter.WillRemoveSecurity(dictation);
            exporter.Export(dictation, exportPath);

            var exported = File.ReadAllBytes(exportPath);
            // Skips the source's first 44 bytes and compares the tail of the export, two bytes per
            // 16-bit sample, so the export's header size does not matter. With 4000 samples that
            // is the last 8000 bytes.
            Assert.Equal(TestAudio.Wav(samples).Skip(44), exported.Skip(exported.Length - samples.Length * 2));
            // Confirms that no error was dispatched during the export.
            errors.VerifyNoOtherCalls();
        }

        [Fact]
        public void ProtectionLevelReportsAPasswordOnTheDictation()
        {
            var dictation = Dictation(TestAudio.Samples(1600));
            var worker = Worker();
            // Masks out only the Protected flag, so other protection bits do not affect the check.
            Assert.Equal(AudioProtectionLevels.None, worker.GetProtectionLevel(dictation) & AudioProtectionLevels.Protected);

            // Opened read-write with the worker's SecurityInfo. The using blocks close both the
            // container and the file before the level is read again.
            using (var file = File.Open(dictation, FileMode.Open, FileAccess.ReadWrite))
            using (var container = new WaveStreamProvider().Open(file, worker.SecurityInfo))
            {
                container.Protect("secret");
            }

            Assert.Equal(AudioProtectionLevels.Protected, worker.GetProtectionLevel(dictation) & AudioProtectionLevels.Protected);
            // Once the dictation is protected, the WAV exporter reports that it will remove
            // security.
            Assert.True(new WavExporter(worker, new EventAggregator(),
                new Mock<IErrorDispatcher>().Object,
                new Mock<ILoggerService>().Object).WillRemoveSecurity(dictation));
        }

        [Fact]
        public void ProtectedDictationNeedsItsPasswordToExtract()
        {
            var samples = TestAudio.Samples(1600);
            var dictation = Dictation(samples);
            var worker = Worker();
            using (var file = File.Open(dictation, FileMode.Open, FileAccess.ReadWrite))
            using (var container = new WaveStreamProvider().Open(file, worker.SecurityInfo))
            {
                container.Protect("secret");
            }

            var exportPath = Path.Combine(_dir, "export.wav");
            // A wrong password must throw; any exception type is accepted.
            Assert.ThrowsAny<Exception>(() => worker.ExtractWavFromSelmeriaFile(dictation, exportPath, StandardWaveFormats.WAVE_FORMAT_PCM, "wrong"));

            // The right password gives back the same samples as the source.
            worker.ExtractWavFromSelmeriaFile(dictation, exportPath, StandardWaveFormats.WAVE_FORMAT_PCM, "secret");
            var exported = File.ReadAllBytes(exportPath);
            Assert.Equal(TestAudio.Wav(samples).Skip(44), exported.Skip(exported.Length - samples.Length * 2));
        }

        [Fact]
        public void OnlyAWavTargetIsConvertedOtherTargetsGetTheDictationAsItIs()
        {
            var dictation = Dictation(TestAudio.Samples(800));
            var factory = new AudioExporterFactory(new FakeSession(new Mock<ILoggerService>().Object),
                new TalraLio.Client.API.Common.Wrappers.FileAccessor(), Worker(), new EventAggregator(), new Mock<IErrorDispatcher>().Object);

            // The WAV exporter is chosen whatever the case of the extension.
            Assert.IsType<WavExporter>(factory.Create(Path.Combine(_dir, "out.wav")));
            Assert.IsType<WavExporter>(factory.Create(Path.Combine(_dir, "out.WAV")));
            var copyPath = Path.Combine(_dir, "out.selmeria");
            var copier = factory.Create(copyPath);
            // Any other extension gets the copying exporter.
            Assert.IsType<SELMERIAExporter>(copier);

            // Copying leaves the container as it is, so no security is removed and the bytes match
            // exactly.
            Assert.False(copier.WillRemoveSecurity(dictation));
            copier.Export(dictation, copyPath);
            Assert.Equal(File.ReadAllBytes(dictation), File.ReadAllBytes(copyPath));
        }

        public void Dispose()
        {
            // An IOException during cleanup is swallowed so that a locked file does not fail the
            // test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }
    }
}
