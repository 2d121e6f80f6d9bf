/*
 * Wraps a WPF data object so that reads of the two Outlook drop formats come back as plain arrays.
 * FileGroupDescriptorW data arriving as a stream is parsed into names, record by record, and
 * FileContents is turned into an array of streams. Every other call, including the Type-keyed
 * GetData, goes straight to the wrapped object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Wraps a drop's data object so that an Outlook mail/attachment drop reads as DropHelper
    /// expects: "FileGroupDescriptorW" as the dropped items' file names (string[], parsed from the
    /// FILEGROUPDESCRIPTORW stream) and "FileContents" as MemoryStream[]. Every other format is
    /// passed through unchanged.
    /// </summary>
    public class OutlookDataObject : IDataObject
    {
        private const string FileGroupDescriptorW = "FileGroupDescriptorW";
        private const string FileContents = "FileContents";
        // FILEDESCRIPTORW: 72 bytes of flags/clsid/sizes/times/attributes, then WCHAR cFileName[260].
        private const int FileDescriptorSize = 592;
        /// <summary>
        /// A 72-byte offset plus 260 two-byte characters fills the 592-byte record: 72 + 520 = 592.
        /// </summary>
        private const int FileNameOffset = 72;
        private const int FileNameChars = 260;

        private readonly IDataObject _inner;

        public OutlookDataObject(IDataObject inner)
        {
            _inner = inner ?? throw new ArgumentNullException(nameof(inner));
        }

        /// <summary>
        /// Routes through the autoConvert overload, so these calls are rewritten too.
        /// </summary>
        public object GetData(string format) => GetData(format, true);

        public object GetData(Type format) => _inner.GetData(format);

        public object GetData(string format, bool autoConvert)
        {
            // String == is ordinal and case-sensitive, so only the exact format name is rewritten.
            if (format == FileGroupDescriptorW)
                return ReadFileNames(_inner.GetData(FileGroupDescriptorW, autoConvert));
            if (format == FileContents)
                return ReadContents(_inner.GetData(FileContents, autoConvert));
            return _inner.GetData(format, autoConvert);
        }

        public bool GetDataPresent(string format) => _inner.GetDataPresent(format);

        public bool GetDataPresent(Type format) => _inner.GetDataPresent(format);

        public bool GetDataPresent(string format, bool autoConvert) => _inner.GetDataPresent(format, autoConvert);

        public string[] GetFormats() => _inner.GetFormats();

        public string[] GetFormats(bool autoConvert) => _inner.GetFormats(autoConvert);

        public void SetData(object data) => _inner.SetData(data);

        public void SetData(string format, object data) => _inner.SetData(format, data);

        public void SetData(Type format, object data) => _inner.SetData(format, data);

        public void SetData(string format, object data, bool autoConvert) => _inner.SetData(format, data, autoConvert);

        private static string[] ReadFileNames(object data)
        {
            if (data is string[] names)
                return names;
            // Data that is neither an array of strings nor a MemoryStream gives null.
            if (!(data is MemoryStream stream))
                return null;

            var bytes = stream.ToArray();
            // The first 4 bytes hold the record count; with fewer bytes there are no names to
            // read.
            if (bytes.Length < 4)
                return new string[0];
            // A zero or negative count skips the loop and yields an empty array.
            var count = BitConverter.ToInt32(bytes, 0);
            var result = new List<string>();
            for (var i = 0; i < count; i++)
            {
                // Names of record 1 start at 4 + 1 * 592 + 72 = 668.
                var nameStart = 4 + i * FileDescriptorSize + FileNameOffset;
                // Records that run past the data end the reading, so a count larger than the data
                // yields fewer names.
                if (nameStart + FileNameChars * 2 > bytes.Length)
                    break;
                var name = Encoding.Unicode.GetString(bytes, nameStart, FileNameChars * 2);
                // Names are NUL-terminated inside the fixed 260 characters; a name with no NUL
                // keeps all 260.
                var end = name.IndexOf('\0');
                result.Add(end >= 0 ? name.Substring(0, end) : name);
            }
            return result.ToArray();
        }

        private static MemoryStream[] ReadContents(object data)
        {
            switch (data)
            {
                case MemoryStream[] streams:
                    return streams;
                case MemoryStream stream:
                    // A single stream is wrapped so that callers always get an array.
                    return new[] { stream };
                default:
                    // Null data and any other type give null.
                    return null;
            }
        }
    }
}
