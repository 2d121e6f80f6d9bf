/*
 * Describes one file by name, path and extension, marked serializable so it can be stored inside
 * dialog results; the values are fixed once constructed.
 */
using System;
using System.IO;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    [Serializable]
    public sealed class ImanageFileInfo
    {
        /// <summary>
        /// Takes the extension from the file name, dot included: "memo.docx" gives ".docx", and a
        /// name with no extension gives an empty string.
        /// </summary>
        public ImanageFileInfo(string fileName, string filePath)
            : this(fileName, filePath, Path.GetExtension(fileName))
        {
            
        }

        public ImanageFileInfo(string fileName, string filePath, string extension)
        {
            FileName = fileName;
            FilePath = filePath;
            Extension = extension;
        }

        public string FileName { get; private set; }
        public string FilePath { get; private set; }
        public string Extension { get; private set; }
    }
}
