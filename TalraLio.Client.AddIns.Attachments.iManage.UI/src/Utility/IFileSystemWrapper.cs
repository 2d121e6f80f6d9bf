/*
 * Puts file-system operations behind an interface: creating directories, checking existence,
 * enumerating files and directories, reading last write times in UTC, writing text and deleting.
 * Callers reach the file system only through these members.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal interface IFileSystemWrapper
    {
        void CreateDirectory(string path);

        bool DirectoryExists(string path);

        IEnumerable<string> EnumerateFiles(string path);

        IEnumerable<string> EnumerateDirectories(string path);

        DateTime GetLastWriteTimeUtc(string path);

        bool FileExists(string path);

        void WriteAllText(string path, string content);

        void DeleteFile(string path);

        void DeleteDirectory(string path);
    }
}
