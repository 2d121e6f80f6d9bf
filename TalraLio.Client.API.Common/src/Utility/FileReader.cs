/*
 * Reads a file, opened read-only when the reader is constructed, in chunks sized by the caller
 * until Close or Dispose releases the stream.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.API.Common.Utility;

[ExcludeFromCodeCoverage]
public class FileReader : IFileReader
{
    private FileStream _fileStream;

    public FileReader(string path)
    {
        _fileStream = File.Open(path, FileMode.Open, FileAccess.Read);
    }

    public bool TryRead(int count, byte[] bytes)
    {
        bytes ??= new byte[count];

        var read = _fileStream.Read(bytes, 0, count);

        // Returns false only when Read yields zero bytes, which happens at end of file.
        return read != 0;
    }

    public void Close()
    {
        if (_fileStream != null)
        {
            _fileStream.Close();

            _fileStream = null;
        }
    }

    public void Dispose()
    {
        Close();
    }
}
