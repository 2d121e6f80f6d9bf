/*
 * Pairs a file name with a stream; both are set once in the constructor, and the class holds the
 * stream without opening or disposing it.
 */
using System.IO;

namespace TalraLio.Module.Tasks.Interfaces
{
    public class FileStreamInfo
    {
        public FileStreamInfo(string fileName, Stream stream)
        {
            FileName = fileName;
            Stream = stream;
        }

        public string FileName { get; }

        public Stream Stream { get; }
    }
}
