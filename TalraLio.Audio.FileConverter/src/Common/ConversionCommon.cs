/*
 * Shared contracts for the audio converters: a logger the application supplies, an exception for a
 * failed step, a result record pairing a ConversionResult with a message, a length and an output
 * path, and two file-system interfaces. FileAccessor and FileUtilities forward to System.IO.File.
 * FileUtilities adds three things: a delete that clears attributes first, a check of a file's
 * first bytes against a fixed signature, and an output name derived in the source's folder.
 */
using System;
using System.IO;

namespace TalraLio.Audio.Conversion.Common
{
    /// <summary>
    /// Where the converters report what they did; the application supplies it.
    /// </summary>
    public interface IAudioEventLogger
    {
        void LogInformation(string message);
        void LogWarning(string message);
        void LogError(string message);
    }

    /// <summary>
    /// A conversion step that failed.
    /// </summary>
    [Serializable]
    public class AudioConversionException : Exception
    {
        public AudioConversionException(string message) : base(message) { }

        public AudioConversionException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// No value has an explicit number, so Success is 0 and is also the default; a result whose
    /// Result is never set reads as Success.
    /// </summary>
    public enum ConversionResult
    {
        Success,
        Failed,
        Error,
        NotSupported,
        NotConvertable,
        PasswordProtect,
        NotEnoughMemory
    }

    public interface IAudioConversionResult
    {
        ConversionResult Result { get; }
        string ErrorMessage { get; }
        TimeSpan AudioLength { get; }
        string OutputFilePath { get; }
    }

    /// <summary>
    /// All properties are settable and start at their defaults: Result is Success, ErrorMessage and
    /// OutputFilePath are null, and AudioLength is zero.
    /// </summary>
    public class AudioConversionResult : IAudioConversionResult
    {
        public ConversionResult Result { get; set; }
        public string ErrorMessage { get; set; }
        public TimeSpan AudioLength { get; set; }
        public string OutputFilePath { get; set; }
    }

    /// <summary>
    /// The file system calls the converters make.
    /// </summary>
    public interface IFileAccessor
    {
        bool Exists(string path);
        Stream OpenRead(string path);
    }

    /// <summary>
    /// Covers only the existence check and the read-only open of IFileUtilities, each passed
    /// straight to File.
    /// </summary>
    public class FileAccessor : IFileAccessor
    {
        public bool Exists(string path) => File.Exists(path);

        public Stream OpenRead(string path) => File.OpenRead(path);
    }

    public interface IFileUtilities
    {
        bool Exists(string path);
        Stream OpenRead(string path);
        Stream Open(string path, FileMode mode, FileAccess access);
        void SafeDelete(string path);
        void SetAttributes(string path, FileAttributes attributes);
        bool IsStructuredStorageFile(string path);
        string ChangeFileName(string path);
    }

    public class FileUtilities : IFileUtilities
    {
        /// <summary>
        /// Its length fixes how many bytes IsStructuredStorageFile reads and compares.
        /// </summary>
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        public bool Exists(string path) => File.Exists(path);

        public Stream OpenRead(string path) => File.OpenRead(path);

        public Stream Open(string path, FileMode mode, FileAccess access) => File.Open(path, mode, access);

        /// <summary>
        /// Deletes the file if it is there, clearing a read-only attribute first.
        /// </summary>
        public void SafeDelete(string path)
        {
            // A null or empty path, or a file that is not there, returns without doing anything
            // and without throwing.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                // File.Delete throws on a read-only file, so the attributes are reset to Normal
                // first; this also drops hidden, system and any other attributes just before the
                // delete.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        public void SetAttributes(string path, FileAttributes attributes) => File.SetAttributes(path, attributes);

        /// <summary>
        /// True when the file starts with the compound file (structured storage) signature.
        /// </summary>
        public bool IsStructuredStorageFile(string path)
        {
            var header = new byte[CompoundFileSignature.Length];
            // A missing file makes File.OpenRead throw; the stream is closed before the bytes are
            // compared.
            using (var stream = File.OpenRead(path))
            {
                // A file shorter than the signature, say 5 bytes, cannot match and gives false
                // instead of comparing a partly filled header.
                if (stream.Read(header, 0, header.Length) != header.Length)
                {
                    return false;
                }
            }
            for (int i = 0; i < header.Length; i++)
            {
                if (header[i] != CompoundFileSignature[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// A name beside the file for the output derived from it: "memo.wav" gives "memo_converted.wav".
        /// </summary>
        public string ChangeFileName(string path)
        {
            // GetExtension keeps the dot, so "notes" with no extension gives "notes_converted";
            // when GetDirectoryName yields null, the empty string makes the result a bare file
            // name.
            return Path.Combine(Path.GetDirectoryName(path) ?? string.Empty,
                Path.GetFileNameWithoutExtension(path) + "_converted" + Path.GetExtension(path));
        }
    }
}
