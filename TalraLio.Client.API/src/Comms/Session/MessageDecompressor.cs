/*
 * Turns a Base64 string back into text. It decodes the Base64 to bytes, gunzips them, and decodes
 * the result as UTF-16 little-endian (Encoding.Unicode) in chunks of up to 64 KB.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using TalraLio.Client.API.Comms.Session.Helper;

namespace TalraLio.Client.API.Comms.Session
{
    internal class MessageDecompressor : IMessageDecompressor
    {
        public string Decompress(string compressedMessage)
        {
            var decompressedMessage = new StringWriter();

            // Convert.FromBase64String throws FormatException for text that is not valid Base64,
            // before any decompression starts.
            using (var compressedstream = new MemoryStream(Convert.FromBase64String(compressedMessage)))
            using (var decompressionStream = new GZipStream(compressedstream, CompressionMode.Decompress, true))
            {
                // The buffer size only limits how much is decoded per pass; larger payloads simply
                // take more loop passes.
                var buffer = new byte[65536];
                var decoder = Encoding.Unicode.GetDecoder();

                var size = decompressionStream.Read(buffer, 0, buffer.Length);

                while (size > 0)
                {
                    // The decoder keeps state across chunks, so a UTF-16 code unit split between
                    // chunks is decoded whole.
                    var chars = new char[decoder.GetCharCount(buffer, 0, size)];
                    decoder.GetChars(buffer, 0, size, chars, 0);
                    decompressedMessage.Write(chars);
                    size = decompressionStream.Read(buffer, 0, buffer.Length);
                }
            }
            // A payload that decompresses to zero bytes never enters the loop and yields an empty
            // string.
            return decompressedMessage.ToString();
        }
    }
}
