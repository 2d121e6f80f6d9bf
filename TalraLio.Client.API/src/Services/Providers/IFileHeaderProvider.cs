/*
 * Builds a FileHeader from key bytes, reads one back from a stream with the key, or tests whether
 * a stream has a header.
 */
using System.IO;

namespace TalraLio.Client.API.Services.Providers
{
    public interface IFileHeaderProvider
    {
        FileHeader CreateHeader(byte[] keyBytes);
        FileHeader GetHeaderFromStream(Stream stream, byte[] keyBytes);
        bool StreamHasHeader(Stream stream);
    }
}
