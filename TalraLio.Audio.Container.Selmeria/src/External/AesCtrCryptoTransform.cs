using System;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace TalraLio.Audio.Container.Selmeria.External
{
    /// <summary>
    /// AES in counter mode for the audio data: the keystream block for counter n is AES(key, nonce + n),
    /// the 16-byte nonce read as a big-endian number. Encrypting and decrypting are the same XOR,
    /// so any byte range can be processed once the counter is set from its position.
    /// </summary>
    internal class AesCtrCryptoTransform : IAesCtrCryptoTransform
    {
        private const int BlockSize = 16;
        private readonly AesEngine _engine = new AesEngine();
        private readonly byte[] _nonce;
        private ulong _counter;

        public AesCtrCryptoTransform(byte[] key, byte[] nonce)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (nonce == null || nonce.Length != BlockSize) throw new ArgumentException("The nonce must be 16 bytes", nameof(nonce));
            _engine.Init(true, new KeyParameter(key));
            _nonce = (byte[])nonce.Clone();
        }

        public void UpdateCounter(ulong counter)
        {
            _counter = counter;
        }

        /// <summary>
        /// XORs count bytes of buffer, which sit at byte streamPosition of the data, with the keystream.
        /// </summary>
        public void Transform(byte[] buffer, int offset, int count, long streamPosition)
        {
            var counterBlock = new byte[BlockSize];
            var keyStream = new byte[BlockSize];
            long position = streamPosition;
            int done = 0;
            while (done < count)
            {
                UpdateCounter((ulong)(position / BlockSize));
                MakeCounterBlock(counterBlock);
                _engine.ProcessBlock(counterBlock, 0, keyStream, 0);
                int inBlock = (int)(position % BlockSize);
                int n = Math.Min(BlockSize - inBlock, count - done);
                for (int i = 0; i < n; i++)
                {
                    buffer[offset + done + i] ^= keyStream[inBlock + i];
                }
                done += n;
                position += n;
            }
        }

        private void MakeCounterBlock(byte[] block)
        {
            ulong carry = _counter;
            for (int i = BlockSize - 1; i >= 0; i--)
            {
                ulong sum = _nonce[i] + (carry & 0xFF);
                block[i] = (byte)sum;
                carry = (carry >> 8) + (sum >> 8);
            }
        }
    }
}
