/*
 * Disposable attachment writer taking byte ranges or a whole array.
 */
using System;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IAttachmentWriter : IDisposable
    {
        void Write(byte[] buffer, int offset, int count);
        void WriteAllBytes(byte[] bytes);
    }
}
