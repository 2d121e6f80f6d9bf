using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    /// <summary>
    /// Provides common <see cref="IWaveStream"/> functionality.
    /// </summary>
    public interface IWaveStreamBase : IDisposable
    {
        long Length { get; }
        long Position { get; }
        TimeSpan TotalTime { get; }
        /// <summary>
        /// CurrentTime has a setter while Position does not, so a caller can reposition by time
        /// without calling Seek.
        /// </summary>
        TimeSpan CurrentTime { get; set; }
        WaveFormatEx WaveFormat { get; }

        /// <summary>
        /// Gets a value indicating whether the underlying stream is encrypted.
        /// </summary>
        /// <remarks>
        /// When an audio stream is encrypted it means no read or write streaming is possible.  Effectively the waveform is unusable.
        /// </remarks>
        bool IsEncrypted { get; }

        /// <summary>
        /// Returns <see langword="true"/> if the stream is protected and needs further action to access,
        /// <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>
        /// For instance, this stream is encrypted, the SELMERIA container is password protected, etc.
        /// </remarks>
        bool IsProtected { get; }

        /// <summary>
        /// Returns <see langword="true"/> if the stream is locked from being read or written,
        /// <see langword="false"/> otherwise.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Protect takes a password but UnProtect takes none. Unlock is the separate call that
        /// takes a password and reports success as a bool.
        /// </summary>
        void Protect(string password);
        void UnProtect();

        /// <summary>
        /// Decrypts or otherwise unprotects the stream that was
        /// previously protected.
        /// </summary>
        bool Unlock(string password);

        void Close();

        /// <summary>
        /// AsStream offers a System.IO.Stream view, so .NET APIs expecting a Stream can use this
        /// object.
        /// </summary>
        Stream AsStream { get; }
        /// <summary>
        /// AsNativeStream returns the COM IStream type from System.Runtime.InteropServices.ComTypes
        /// for callers that need the native interface.
        /// </summary>
        IStream AsNativeStream { get; }
    }
}
