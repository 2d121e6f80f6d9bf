/*
 * Reads or writes through a crypto transform; disposing it flushes and releases the stream.
 */
using System;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface ICryptoStreamWrapper : IDisposable
    {
        void Write(byte[] buffer, int offset, int count);
        int Read(byte[] buffer, int offset, int count);
    }
}
