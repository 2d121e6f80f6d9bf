/*
 * Runs the audio conversion manager end to end on real files in a new temporary folder per test.
 * WAV, AIFC and AIFF inputs built by TestAudio are converted to a Selmeria container encrypted
 * with one shared site key, then extracted back to WAV and compared byte for byte or sample by
 * sample. Each test builds its own manager through CreateManager, which joins the same converter
 * chain the public constructor does. Dispose removes the folder after each test. One test swaps in
 * a conversion builder that records the format it is asked for, to check the byte rate requested
 * on resampling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter;
using TalraLio.Audio.FileConverter.NAudio;
using TalraLio.Audio.FileConverter.NAudio.Wrappers;
using TalraLio.Audio.FileConverter.Wav;
using Xunit;

namespace TalraLio.Audio.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the field initialisers below run once per test,
    /// and so does Dispose.
    /// </summary>
    public class ConversionManagerTests : IDisposable
    {
        /// <summary>
        /// Site-mode security with a fixed 32-byte key, the bytes 100 to 131. The same object
        /// writes and reads every container here, so extraction succeeds only because both sides
        /// share it.
        /// </summary>
        private static readonly SecurityInfo Security = new SecurityInfo(EncryptionMode.Site, Enumerable.Range(100, 32).Select(i => (byte)i).ToArray());
        /// <summary>
        /// Evaluated once per test instance: a randomly named folder is created under the temp path
        /// before the test runs, and Dispose deletes it.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly Logger _logger = new Logger();

        /// <summary>
        /// Collects the converters' messages of every level into one list, in the order they are
        /// logged, without recording which level each came from.
        /// </summary>
        private class Logger : IAudioEventLogger
        {
            public readonly List<string> Messages = new List<string>();
            public void LogInformation(string message) => Messages.Add(message);
            public void LogWarning(string message) => Messages.Add(message);
            public void LogError(string message) => Messages.Add(message);
        }

        /// <summary>
        /// The manager as its public constructor joins it, except that the NAudio converter is made
        /// without starting Media Foundation (absent under Mono); no conversion here needs it.
        /// </summary>
        private ConversionManager CreateManager()
        {
            // The chain runs NAudio converter, then WavConverter, then WavToSelmeriaConverter,
            // then the manager. One FileUtilities instance is shared by the WAV converter and the
            // manager.
            var fileUtilities = new FileUtilities();
            var naudio = new AudioConverter(new ConversionBuilder(), new FileAccessor(), new AcmWrapper(),
                new WaveFileWriterFactory(), new WaveStreamFactory(), new MediaFoundationEncoderWrapper());
            var wavConverter = new WavConverter(fileUtilities, AudioCommon.Instance, naudio, new FileAccessor(), _logger);
            var wavToSelmeria = new WavToSelmeriaConverter(wavConverter, AudioCommon.Instance, fileUtilities, new WaveStreamProvider());
            return new ConversionManager(wavToSelmeria, fileUtilities, _logger, new WaveStreamProvider(), new AudioConverterFactory(), AudioCommon.Instance);
        }

        [Fact]
        public void WavConvertsToPasswordProtectedSelmeriaAndBack()
        {
            // At the default 16000 Hz, 8000 samples last 8000 / 16000 = 0.5 s; the assertion on
            // AudioLength below checks this.
            var wav = TestAudio.Wav(TestAudio.Samples(8000));
            var wavPath = Path.Combine(_dir, "dictation.wav");
            File.WriteAllBytes(wavPath, wav);
            var manager = CreateManager();

            // The output path is not given (null), so the container is written beside the input
            // with the extension changed to .selmeria, as the next assertions check.
            var result = manager.ConvertFileToSelmeria(wavPath, null, Security);
            Assert.Equal(ConversionResult.Success, result.Result);
            Assert.Equal(Path.Combine(_dir, "dictation.selmeria"), result.OutputFilePath);
            // The length is compared to three decimal places, so small rounding in the computed
            // duration still passes.
            Assert.Equal(0.5, result.AudioLength.TotalSeconds, 3);

            // The dictation is given a password, as the recorder does.
            using (var file = File.Open(result.OutputFilePath, FileMode.Open, FileAccess.ReadWrite))
            using (var container = new WaveStreamProvider().Open(file, Security))
            {
                // The container is reopened read-write with the same security so a password can be
                // added after conversion; extraction must then supply it.
                container.Protect("s3cret");
                // Close is called explicitly before the using blocks dispose the container and
                // then the file.
                container.Close();
            }

            var extracted = Path.Combine(_dir, "extracted.wav");
            manager.ExtractWavFromSelmeriaFile(result.OutputFilePath, extracted, Security, "s3cret");
            // With the right password the extracted file equals the original WAV exactly, header
            // included.
            Assert.Equal(wav, File.ReadAllBytes(extracted));

            // A wrong password makes extraction throw System.Security's SecurityException instead
            // of writing audio.
            Assert.Throws<SecurityException>(() => manager.ExtractWavFromSelmeriaFile(result.OutputFilePath, extracted, Security, "wrong"));
        }

        /// <summary>Big-endian ("NONE") and little-endian ("sowt") AIFC, as Apple devices write them.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AifcConvertsToSelmeria(bool littleEndian)
        {
            // 1600 samples at 16000 Hz give 0.1 s of audio; the same samples are compared after
            // the round trip.
            var samples = TestAudio.Samples(1600);
            var aifc = Path.Combine(_dir, "memo.aifc");
            File.WriteAllBytes(aifc, TestAudio.Aifc(samples, 16000, littleEndian));

            var result = CreateManager().ConvertFileToSelmeria(aifc, null, Security);

            Assert.Equal(ConversionResult.Success, result.Result);
            // Conversion from AIFC leaves no intermediate WAV named after the input in the folder.
            Assert.False(File.Exists(Path.Combine(_dir, "memo.wav")));
            var extracted = Path.Combine(_dir, "memo-out.wav");
            CreateManager().ExtractWavFromSelmeriaFile(result.OutputFilePath, extracted, Security);
            // The first 46 bytes of the extracted WAV are skipped as its header, two more than
            // TestAudio.Wav writes. The rest is read two bytes per sample with BitConverter.
            var pcm = File.ReadAllBytes(extracted).Skip(46).ToArray();
            // Both byte orders of the input must decode to the same sample values.
            Assert.Equal(samples, Enumerable.Range(0, samples.Length).Select(i => BitConverter.ToInt16(pcm, i * 2)).ToArray());
        }

        [Fact]
        public void PlainAiffConvertsToSelmeriaWithTheSameSamples()
        {
            var samples = TestAudio.Samples(1600);
            var aiff = Path.Combine(_dir, "memo.aiff");
            File.WriteAllBytes(aiff, TestAudio.Aiff(samples, 16000));

            // A plain AIFF has no compression type in its COMM chunk, unlike the AIFC inputs, yet
            // it must convert the same way.
            var result = CreateManager().ConvertFileToSelmeria(aiff, null, Security);

            Assert.Equal(ConversionResult.Success, result.Result);
            var extracted = Path.Combine(_dir, "memo-out.wav");
            CreateManager().ExtractWavFromSelmeriaFile(result.OutputFilePath, extracted, Security);
            var pcm = File.ReadAllBytes(extracted).Skip(46).ToArray();
            Assert.Equal(samples, Enumerable.Range(0, samples.Length).Select(i => BitConverter.ToInt16(pcm, i * 2)).ToArray());
        }

        [Fact]
        public void AnOddLengthDictationExtractsPaddedWithItsHeaderSizesFollowingTheFile()
        {
            // A WAV with one odd trailing data byte: the extract is padded to an even length.
            var wav = TestAudio.Wav(TestAudio.Samples(100)).Concat(new byte[] { 7 }).ToArray();
            // The extra byte is counted in the RIFF size at offset 4. For 100 samples it goes from
            // 236 to 237.
            BitConverter.GetBytes(BitConverter.ToInt32(wav, 4) + 1).CopyTo(wav, 4);
            // The extra byte is also counted in the data chunk size at offset 40: 200 becomes 201,
            // so the file is 44 + 201 = 245 bytes.
            BitConverter.GetBytes(BitConverter.ToInt32(wav, 40) + 1).CopyTo(wav, 40);
            var wavPath = Path.Combine(_dir, "odd.wav");
            File.WriteAllBytes(wavPath, wav);
            var manager = CreateManager();
            var selmeria = manager.ConvertFileToSelmeria(wavPath, null, Security).OutputFilePath;

            var extracted = Path.Combine(_dir, "odd-out.wav");
            manager.ExtractWavFromSelmeriaFile(selmeria, extracted, Security);

            var bytes = File.ReadAllBytes(extracted);
            // The extract is one pad byte longer than the input: 245 + 1 = 246 bytes.
            Assert.Equal(wav.Length + 1, bytes.Length);
            // The RIFF size is rewritten to the padded file: 246 - 8 = 238.
            Assert.Equal(bytes.Length - 8, BitConverter.ToInt32(bytes, 4));
            // The data size follows too: 246 - 44 = 202, an even count.
            Assert.Equal(bytes.Length - 44, BitConverter.ToInt32(bytes, 40));
        }

        /// <summary>Keeps the format the converter asks for and passes the source through (no ACM under Mono).</summary>
        private class TargetRecordingBuilder : IConversionBuilder
        {
            /// <summary>
            /// Static so the test can read it after the converter has made its own builder through
            /// FromSource. Every instance in the process shares it.
            /// </summary>
            public static global::NAudio.Wave.WaveFormat Target;
            private global::NAudio.Wave.WaveStream _source;
            /// <summary>
            /// Returns a new builder holding the source, so WithConversionTo records the target on
            /// that instance and Create hands the source back unchanged.
            /// </summary>
            public IConversionBuilder FromSource(global::NAudio.Wave.WaveStream source) => new TargetRecordingBuilder { _source = source };
            public IConversionBuilder WithConversionTo(global::NAudio.Wave.WaveFormat targetFormat) { Target = targetFormat; return this; }
            public global::NAudio.Wave.WaveStream Create() => _source;
        }

        [Fact]
        public void AResampledWaveAsksForTheByteRateOfItsNewSampleRate()
        {
            var wavPath = Path.Combine(_dir, "eight.wav");
            // 800 samples written at 8000 Hz, to be resampled to 16000 Hz.
            File.WriteAllBytes(wavPath, TestAudio.Wav(TestAudio.Samples(800), 8000));
            var naudio = new AudioConverter(new TargetRecordingBuilder(), new FileAccessor(), new AcmWrapper(),
                new WaveFileWriterFactory(), new WaveStreamFactory(), new MediaFoundationEncoderWrapper());

            new WavConverter(new FileUtilities(), AudioCommon.Instance, naudio, new FileAccessor(), _logger)
                .ResampleWavFile(wavPath, Path.Combine(_dir, "sixteen.wav"), 16000);

            Assert.Equal(16000, TargetRecordingBuilder.Target.SampleRate);
            // The format asked for must have its byte rate recomputed for the new rate: 16000 Hz ×
            // 2 bytes per 16-bit mono sample = 32000.
            Assert.Equal(32000, TargetRecordingBuilder.Target.AverageBytesPerSecond);
        }

        [Fact]
        public void UnknownFileTypeIsNotSupported()
        {
            var path = Path.Combine(_dir, "notes.txt");
            File.WriteAllText(path, "not audio at all");
            // A text file comes back as a NotSupported result, not an exception.
            var result = CreateManager().ConvertFileToSelmeria(path, null, Security);
            Assert.Equal(ConversionResult.NotSupported, result.Result);
        }

        public void Dispose()
        {
            // Recursive delete of the test folder and every file the test wrote in it.
            Directory.Delete(_dir, true);
        }
    }
}
