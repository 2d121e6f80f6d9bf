/*
 * Exercises the Selmeria container directly on memory streams, with no files. WriteContainer
 * copies a whole WAV through a writer opened by WaveStreamProvider and returns the container
 * bytes. The tests read these back with the same or a different site id. They check the round
 * trip, the reported data offset and duration, that sample bytes are not stored in plain form, and
 * that a different key is refused on opening.
 */
using System.IO;
using System.Linq;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.Models;
using Xunit;

namespace TalraLio.Audio.Tests
{
    public class SelmeriaContainerTests
    {
        /// <summary>
        /// A 32-byte site id made of the values 1 to 32.
        /// </summary>
        private static readonly byte[] SiteId = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();

        private static byte[] WriteContainer(byte[] wav, SecurityInfo security)
        {
            var container = new MemoryStream();
            using (var writer = new WaveStreamProvider().OpenWrite(container, security))
            {
                // The whole WAV, header included, goes through the writer's stream. Close finishes
                // the container before the using block disposes the writer.
                new MemoryStream(wav).CopyTo(writer.AsStream);
                writer.Close();
            }
            // MemoryStream.ToArray still returns the contents after the writer has been disposed.
            return container.ToArray();
        }

        [Fact]
        public void WavWrittenToAnEncryptedContainerReadsBackTheSame()
        {
            var wav = TestAudio.Wav(TestAudio.Samples(4000));
            var security = new SecurityInfo(EncryptionMode.Site, SiteId);
            var container = WriteContainer(wav, security);

            // The audio is stored enciphered: the raw sample bytes do not appear in the file.
            var audio = wav.Skip(44).Take(64).ToArray();
            Assert.False(Contains(container, audio));

            using (var reader = new WaveStreamProvider().OpenRead(new MemoryStream(container), security))
            {
                var copy = new MemoryStream();
                reader.CopyTo(copy);
                Assert.Equal(wav, copy.ToArray());
                // The data offset is the 44-byte header length of TestAudio.Wav.
                Assert.Equal(44, reader.DataOffset);
                // 4000 samples at 16000 Hz last 0.25 s.
                Assert.Equal(0.25, reader.TotalTime.TotalSeconds, 3);
            }
        }

        [Fact]
        public void WrongSiteIdIsRefused()
        {
            var container = WriteContainer(TestAudio.Wav(TestAudio.Samples(100)), new SecurityInfo(EncryptionMode.Site, SiteId));
            // The same 32 bytes in reverse order: a different key of the same length.
            var other = SiteId.Reverse().ToArray();
            // Opening is refused in OpenRead itself, before any audio is read.
            Assert.Throws<SecurityException>(() => new WaveStreamProvider().OpenRead(new MemoryStream(container), new SecurityInfo(EncryptionMode.Site, other)));
        }

        private static bool Contains(byte[] haystack, byte[] needle)
        {
            // Tries every start offset where the needle still fits. With an empty needle it
            // returns true at offset 0.
            for (int i = 0; i + needle.Length <= haystack.Length; i++)
            {
                if (haystack.Skip(i).Take(needle.Length).SequenceEqual(needle)) return true;
            }
            return false;
        }
    }
}
