/*
 * File operations that LogFileListener uses, gathered behind an interface so a substitute can
 * replace the real file system.
 */
using System;
using System.IO;

namespace TalraLio.Diagnostics.Wrappers
{
    internal interface IFileAccessor
    {
        bool Exists(string path);
        void Delete(string path);
        Stream Open(string path, FileMode mode, FileAccess access, FileShare fileShare);
        FileStream Create(string path);
        void SetCreationTimeUtc(string path, DateTime creationTimeUtc);
    }
}
