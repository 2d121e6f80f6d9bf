using System;
using System.IO;
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    /// <summary>
    /// An extensible audio container.
    /// </summary>
    /// <remarks>
    /// This supersedes the functionality of a <see cref="WaveStream"/> class, offering additional functions,
    /// such as storing information in temporary transations as well as audio encryption and decryption.
    /// </remarks>
    public interface IWaveStream : IWaveStreamBase, IDisposable
    {
        /// <summary>
        /// IWaveStreamBase exposes Position only as a getter, so Seek is the way to move the byte
        /// position. Seek takes a long offset relative to a SeekOrigin, as System.IO.Stream.Seek
        /// does.
        /// </summary>
        long Seek(long offset, SeekOrigin origin);

        /// <summary>
        /// Reads the specified number of bytes from the <see cref="IWaveStream"/>, which allows the reader to
        /// take the bytes in one at a time with as the total available length is updated.
        /// <para>
        /// If <see cref="IsProtected"/> is true, <see cref="Unlock"/> will need to be called before Read to ensure
        /// the stream is in a readable state.
        /// </para>
        /// </summary>
        /// <param name="buffer">The destination buffer.</param>
        /// <param name="offset">The zero-based byte off set in the specified buffer</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <returns>Returns the total number of bytes read into the buffer.</returns>
        /// <remarks>Each time this method is called, the <see cref="Position"/> of the
        /// <see cref="IWaveStream"/> is advanced by the number of bytes actually read.</remarks>
        int Read(byte[] buffer, int offset, int count);
        
        /// <summary>
        /// Choose the mode before writing. Overwrite replaces bytes at the current position, and
        /// Insert pushes the existing bytes later. WriteMode has only these two values, while
        /// TransactionType adds Delete.
        /// </summary>
        void BeginWrite(WriteMode mode);

        /// <summary>
        /// Writes a sequence of bytes to the audio stream.
        /// </summary>
        /// <param name="buffer">The byte array to write.</param>
        /// <param name="offset">The number of bytes to skip in this byte array.</param>
        /// <param name="count">The number of bytes to write.</param>
        /// <remarks>
        /// <para>
        /// Use <see cref="BeginWrite"/> to choose between <b>insert</b> and <b>overwrite</b> mode.
        /// Overwrite mode means that the data written will overwrite the data at the current position in the file whereas insert mode means that the data will be inserted
        /// into the file at the current position.</para>
        /// </remarks>
        void Write(byte[] buffer, int offset, int count);

        /// <summary>
        /// This closes the write session that BeginWrite opened. Write calls belong between the
        /// two.
        /// </summary>
        void EndWrite();

        /// <summary>
        /// Clips an audio stream between the two <see cref="TimeSpan"/> parameters provided.
        /// </summary>
        void Clip(TimeSpan start, TimeSpan end);

        /// <summary>
		/// Clips an audio stream between the two byte indexes provided.
		/// </summary>
        /// <param name="startPosition">Zero-based byte index of start of the clipped section.</param>
		/// <param name="endPosition">One-based byte index of end of the clipped section.</param>
		/// <remarks>
		/// The resultant stream will contain (endPosition - startPosition) bytes.
		/// </remarks>
        void Clip(int startPosition, int endPosition);
    }
}
