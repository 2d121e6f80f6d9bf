/*
 * Checks that FileReader.TryRead, asked for three bytes, succeeds and fills the buffer the caller
 * passes in.
 */
using System.IO;
using TalraLio.Client.API.Common.Utility;
using Xunit;

namespace TalraLio.Common.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void FileReaderReadsIntoTheCallersBuffer()
        {
            // GetTempFileName creates an empty file, which the next line fills with three bytes.
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            var buffer = new byte[3];

            using (var reader = new FileReader(path))
            {
                Assert.True(reader.TryRead(3, buffer));
            }

            Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
        }
    }
}
