/*
 * Reads a given number of bytes from a file and reports whether it succeeded.
 */
using System;

namespace TalraLio.Client.API.Common.Utility
{
    public interface IFileReader : IDisposable
    {
        bool TryRead(int count, byte[] bytes);
        void Close();
    }
}
