/*
 * Reads a WAVE file's "fmt " chunk and compares formats. GetWavFormat checks the RIFF and WAVE
 * ids, then walks the chunks by their sizes until it reaches "fmt ", which the format type T reads
 * itself. IsSameFormat compares four fields between the container's format type and the conversion
 * format type.
 */
using System.IO;
using System.Text;
using TalraLio.Audio.FileConverter.Structures;

namespace TalraLio.Audio.Conversion.Common
{
    public interface IAudioCommon
    {
        /// <summary>
        /// The format of a wave file's "fmt " chunk.
        /// </summary>
        T GetWavFormat<T>(string wavFile) where T : WaveFormatEx, new();

        /// <summary>
        /// True when a container's format and a target format describe the same audio (tag,
        /// channels, sample rate, bits per sample).
        /// </summary>
        bool IsSameFormat(Container.Selmeria.Models.WaveFormatEx containerFormat, WaveFormatEx targetFormat);
    }

    public class AudioCommon : IAudioCommon
    {
        /// <summary>
        /// A shared instance for callers that do not inject an IAudioCommon.
        /// </summary>
        public static IAudioCommon Instance { get; } = new AudioCommon();

        public T GetWavFormat<T>(string wavFile) where T : WaveFormatEx, new()
        {
            using (var reader = new BinaryReader(File.OpenRead(wavFile)))
            {
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                {
                    throw new AudioConversionException("The file is not a RIFF file: " + wavFile);
                }
                // The RIFF size is skipped; the chunk walk relies on the real stream length
                // instead.
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                {
                    throw new AudioConversionException("The file is not a wave file: " + wavFile);
                }
                var stream = reader.BaseStream;
                // The walk stops when fewer than 8 bytes remain, which is too few for another
                // chunk id and size.
                while (stream.Position + 8 <= stream.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        var format = new T();
                        format.Read(reader, size);
                        return format;
                    }
                    // Chunks are padded to an even length, so a chunk of size 7 skips 8 bytes.
                    stream.Seek(size + (size & 1), SeekOrigin.Current);
                }
            }
            // Reached when the walk ends without finding "fmt ".
            throw new AudioConversionException("The wave file has no format chunk: " + wavFile);
        }

        public bool IsSameFormat(Container.Selmeria.Models.WaveFormatEx containerFormat, WaveFormatEx targetFormat)
        {
            // Null on either side gives false. Block align and byte rate are not compared.
            return containerFormat != null && targetFormat != null &&
                   containerFormat.FormatTag == targetFormat.wFormatTag &&
                   containerFormat.Channels == targetFormat.nChannels &&
                   containerFormat.SamplesPerSec == targetFormat.nSamplesPerSec &&
                   containerFormat.BitsPerSample == targetFormat.wBitsPerSample;
        }
    }
}
