using System.IO;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    internal interface IWaveHeaderManager
    {
        WaveFormatEx GetFormat();
        long GetDataOffset();
        /// <summary>
        /// This follows the Try pattern, so headerSize is an out value and is assigned even when
        /// the method returns false.
        /// </summary>
        bool TryParseHeader(byte[] buffer, out int headerSize);
        int HeaderSize { get; }
        bool HeaderExists { get; }

        /// <summary>
        /// Gets the size stored in the chunk with the specified id, or 0 if not found.
        /// </summary>
        /// <param name="chunkId">A four character code.</param>
        int GetChunkSize(string chunkId);

        /// <summary>
        /// Sets the specified chunk size (created if not found).
        /// </summary>
        /// <param name="chunkId">A four character code.</param>
        /// <param name="size">The size.</param>
        void UpdateChunkSize(string chunkId, int size);

        void Initialize(Stream waveStream, WaveFormatEx waveFormat = null);
        /// <summary>
        /// This takes a long audio length, whereas UpdateChunkSize takes an int size. A caller
        /// bridging the two must keep lengths within int range.
        /// </summary>
        void UpdateDataSize(long audioLength);
    }
}
