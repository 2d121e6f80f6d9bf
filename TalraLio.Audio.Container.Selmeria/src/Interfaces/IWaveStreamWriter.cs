/*
 * Declares a wave stream that adds only the writing of audio bytes.
 */
using System;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    public interface IWaveStreamWriter : IWaveStreamBase, IDisposable
    {
        void Write(byte[] buffer, int offset, int count);
    }
}
