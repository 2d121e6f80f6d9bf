using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Helpers
{
    internal static class StreamHelper
    {
        /// <summary>
        /// Reads until count bytes are read or the stream ends; returns the bytes read.
        /// </summary>
        public static int ReadFully(this Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            return total;
        }
    }
}
