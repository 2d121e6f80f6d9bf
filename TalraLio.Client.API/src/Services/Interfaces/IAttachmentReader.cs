/*
 * Disposable attachment reader, read in chunks or all at once.
 */
using System;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IAttachmentReader : IDisposable
    {
        int Read(byte[] buffer, int offset, int count);
        byte[] ReadAllBytes();
    }
}
