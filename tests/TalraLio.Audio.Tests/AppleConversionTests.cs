/*
 * Tests the Apple audio converters. AIFFConverter must turn an AIFC file built by TestAudio into
 * 16-bit PCM WAV with the same samples, and must refuse to replace an existing output file.
 * LPCMConverter must write every byte of raw PCM while two progress handlers are attached. Each
 * test works in its own randomly named temp folder and deletes it in finally.
 */
using System.IO;
using TalraLio.Audio.Conversion.Apple.AIFF;
using Xunit;

namespace TalraLio.Audio.Tests
{
    public class AppleConversionTests
    {
        [Fact]
        public void AifcConvertsToPcmWavWithTheSameSamples()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var samples = TestAudio.Samples(500);
                var aifc = Path.Combine(dir, "memo.aifc");
                var wav = Path.Combine(dir, "memo.wav");
                File.WriteAllBytes(aifc, TestAudio.Aifc(samples, 22050));

                var converter = new AIFFConverter();
                Assert.True(converter.CanConvertFile(aifc));
                Assert.True(converter.ConvertFile(aifc, wav));

                using (var reader = new BinaryReader(File.OpenRead(wav)))
                {
                    // The WAV header read here is 46 bytes: 12 for RIFF, 8 for the fmt chunk
                    // header, an 18-byte fmt body, then "data" and its size. Channels sit at
                    // offset 22 and the sample rate at 24.
                    reader.BaseStream.Seek(22, SeekOrigin.Begin);
                    Assert.Equal(1, reader.ReadInt16());        // channels
                    Assert.Equal(22050, reader.ReadInt32());    // sample rate
                    // Bits per sample sit at offset 34, after the byte rate at 28 and the block
                    // align at 32.
                    reader.BaseStream.Seek(34, SeekOrigin.Begin);
                    Assert.Equal(16, reader.ReadInt16());       // bits
                    reader.BaseStream.Seek(42, SeekOrigin.Begin);
                    // The data size sits at offset 42: 500 mono 16-bit samples make 1000 bytes,
                    // and the samples follow from offset 46.
                    Assert.Equal(samples.Length * 2, reader.ReadInt32());
                    foreach (var s in samples)
                    {
                        Assert.Equal(s, reader.ReadInt16());
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ExistingOutputFileIsNotOverwritten()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var aifc = Path.Combine(dir, "memo.aifc");
                var wav = Path.Combine(dir, "memo.wav");
                File.WriteAllBytes(aifc, TestAudio.Aifc(TestAudio.Samples(10), 8000));
                File.WriteAllText(wav, "keep");
                // The output already exists, so the conversion must throw and leave the file
                // untouched.
                Assert.ThrowsAny<System.Exception>(() => new AIFFConverter().ConvertFile(aifc, wav));
                Assert.Equal("keep", File.ReadAllText(wav));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PcmConversionWithTwoProgressListenersWritesEverySample()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                var wav = Path.Combine(dir, "memo.wav");
                var converter = new TalraLio.Audio.Conversion.Apple.LPCMConverter();
                // With two handlers attached, ConversionProgress becomes a multicast delegate.
                converter.ConversionProgress += (s, e) => { };
                converter.ConversionProgress += (s, e) => { };
                // 200 frames of one 16-bit channel make 400 bytes, the length of the zeroed input
                // stream.
                var format = new TalraLio.Audio.Conversion.Apple.AudioFormatData { NumChannels = 1, BitsPerSample = 16, SampleRate = 8000, SampleFrames = 200, ExtraData = new byte[0] };

                converter.ConvertToPCM(new MemoryStream(new byte[400]), wav, format);

                // The expected length is 46 header bytes plus the 400 data bytes.
                Assert.Equal(46 + 400, new FileInfo(wav).Length);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
