/*
 * Declares a wrapper around an OpenMcdf compound file that opens or creates the file from a path
 * or a stream, optionally with an update mode and a configuration. It also manages the named
 * streams inside the file, which can be created, fetched, renamed, tested for existence or
 * measured by name. Close takes a flag that defaults to true.
 */
using System.IO;
using OpenMcdf;

namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    /// <summary>
    /// A Compound File.
    /// </summary>
    internal interface ICompoundFileWrapper
    {
        void Open(string filePath);
        void Open(string filePath, CFSUpdateMode updateMode, CFSConfiguration configuration);

        void Open(Stream outputStream);
        void Open(Stream outputStream, CFSUpdateMode updateMode, CFSConfiguration configuration);

        void Create(Stream outputStream);
        void Create(Stream outputStream, CFSConfiguration configuration);

        void Create(string filePath);
        void Create(string filePath, CFSConfiguration configuration);

        ICfStreamWrapper CreateStream(string streamName);
        ICfStreamWrapper GetStream(string streamName);

        void RenameStream(string oldName, string newName);

        bool TryGetStream(string streamName, out ICfStreamWrapper stream);

        void Close(bool saveChanges = true);
        void Save();

        bool IsNewFile { get; }
        bool ReadOnly { get; }

        long GetStreamLength(string streamName);
        bool StreamExists(string streamName);
    }
}
