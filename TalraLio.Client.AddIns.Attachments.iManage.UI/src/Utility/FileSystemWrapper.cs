/*
 * Pass-through from IFileSystemWrapper to System.IO's File and Directory, so the NRL link service
 * does all its disk work through an interface that can be swapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal sealed class FileSystemWrapper : IFileSystemWrapper
    {
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public IEnumerable<string> EnumerateFiles(string path)
        {
            return Directory.EnumerateFiles(path);
        }

        public IEnumerable<string> EnumerateDirectories(string path)
        {
            return Directory.EnumerateDirectories(path);
        }

        public DateTime GetLastWriteTimeUtc(string path)
        {
            // A path that is not an existing file is treated as a directory, so ImanageLinkService
            // can ask for a folder's write time through the same call.
            return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : Directory.GetLastWriteTimeUtc(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void WriteAllText(string path, string content)
        {
            // Text is written as ASCII, and characters above 127 would be replaced.
            // ImanageLinkService rejects such content before it calls this.
            File.WriteAllText(path, content, Encoding.ASCII);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public void DeleteDirectory(string path)
        {
            // The delete is recursive, so a folder is removed along with everything under it.
            Directory.Delete(path, true);
        }
    }
}
