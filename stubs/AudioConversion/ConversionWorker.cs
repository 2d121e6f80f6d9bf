// Stand-in for the audio conversion engine's worker (Talralio.Audio.Conversion.Worker): converts a PCM WAV
// file to a target PCM format (channels, sample rate, 8/16 bits), reporting progress. Compressed targets
// (GSM, DSS...) need the real engine's codecs and are refused.
using System;
using System.IO;
using TalraLio.Audio.Conversion.Interfaces;

namespace Talralio.Audio.Conversion.Worker
{
    public delegate void ProgressUpdateEventHandler(int dictationIndex, int progressPercentage);

    public interface IConversionWorker
    {
        event ProgressUpdateEventHandler ProgressUpdateEvent;

        void ConvertAudioFile(int dictationIndex, string inputFile, string outputFile, ITalraLioWaveFormat targetFormat);
    }

    public class ConversionWorker : IConversionWorker
    {
        private const short WaveFormatPcm = 1;

        public event ProgressUpdateEventHandler ProgressUpdateEvent;

        public void ConvertAudioFile(int dictationIndex, string inputFile, string outputFile, ITalraLioWaveFormat targetFormat)
        {
            if (targetFormat.wFormatTag != WaveFormatPcm || (targetFormat.wBitsPerSample != 8 && targetFormat.wBitsPerSample != 16))
            {
                throw new NotSupportedException($"Conversion to wave format {targetFormat.wFormatTag} ({targetFormat.wBitsPerSample} bit) is not available.");
            }

            ProgressUpdateEvent?.Invoke(dictationIndex, 0);

            ReadPcmWave(inputFile, out short channels, out int sampleRate, out short bits, out byte[] data);
            double[][] samples = Decode(data, channels, bits);
            double[][] converted = Resample(Remix(samples, targetFormat.nChannels), sampleRate, targetFormat.nSamplesPerSec);

            ProgressUpdateEvent?.Invoke(dictationIndex, 50);

            WritePcmWave(outputFile, targetFormat.nChannels, targetFormat.nSamplesPerSec, targetFormat.wBitsPerSample, converted);

            ProgressUpdateEvent?.Invoke(dictationIndex, 100);
        }

        private static void ReadPcmWave(string file, out short channels, out int sampleRate, out short bits, out byte[] data)
        {
            channels = 0;
            sampleRate = 0;
            bits = 0;
            data = null;
            bool haveFormat = false;

            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                if (new string(reader.ReadChars(4)) != "RIFF")
                {
                    throw new InvalidDataException(file + " is not a RIFF file.");
                }
                reader.ReadInt32();
                if (new string(reader.ReadChars(4)) != "WAVE")
                {
                    throw new InvalidDataException(file + " is not a WAVE file.");
                }

                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length && data == null)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        short tag = reader.ReadInt16();
                        channels = reader.ReadInt16();
                        sampleRate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        bits = reader.ReadInt16();
                        reader.ReadBytes(size - 16 + (size & 1));
                        if (tag != WaveFormatPcm || (bits != 8 && bits != 16))
                        {
                            throw new NotSupportedException($"Only PCM input can be converted ({file}: format {tag}, {bits} bit).");
                        }
                        haveFormat = true;
                    }
                    else if (id == "data")
                    {
                        data = reader.ReadBytes(size);
                    }
                    else
                    {
                        reader.ReadBytes(size + (size & 1));
                    }
                }
            }

            if (!haveFormat || data == null || channels <= 0)
            {
                throw new InvalidDataException(file + " has no PCM format or data chunk.");
            }
        }

        private static double[][] Decode(byte[] data, short channels, short bits)
        {
            int bytesPerSample = bits / 8;
            int frames = data.Length / (bytesPerSample * channels);
            var samples = new double[channels][];
            for (int c = 0; c < channels; c++)
            {
                samples[c] = new double[frames];
            }

            for (int f = 0; f < frames; f++)
            {
                for (int c = 0; c < channels; c++)
                {
                    int offset = (f * channels + c) * bytesPerSample;
                    samples[c][f] = bits == 8 ? (data[offset] - 128) / 128.0 : BitConverter.ToInt16(data, offset) / 32768.0;
                }
            }
            return samples;
        }

        private static double[][] Remix(double[][] samples, int targetChannels)
        {
            if (samples.Length == targetChannels)
            {
                return samples;
            }

            int frames = samples[0].Length;
            var mono = new double[frames];
            for (int f = 0; f < frames; f++)
            {
                double sum = 0;
                foreach (var channel in samples)
                {
                    sum += channel[f];
                }
                mono[f] = sum / samples.Length;
            }

            var result = new double[targetChannels][];
            for (int c = 0; c < targetChannels; c++)
            {
                result[c] = mono;
            }
            return result;
        }

        private static double[][] Resample(double[][] samples, int sourceRate, int targetRate)
        {
            if (sourceRate == targetRate)
            {
                return samples;
            }

            var result = new double[samples.Length][];
            for (int c = 0; c < samples.Length; c++)
            {
                double[] source = samples[c];
                int frames = (int)((long)source.Length * targetRate / sourceRate);
                var target = new double[frames];
                for (int f = 0; f < frames; f++)
                {
                    double position = (double)f * sourceRate / targetRate;
                    int index = (int)position;
                    double fraction = position - index;
                    double next = index + 1 < source.Length ? source[index + 1] : source[index];
                    target[f] = source[index] + (next - source[index]) * fraction;
                }
                result[c] = target;
            }
            return result;
        }

        private static void WritePcmWave(string file, short channels, int sampleRate, short bits, double[][] samples)
        {
            int bytesPerSample = bits / 8;
            int frames = samples.Length == 0 ? 0 : samples[0].Length;
            int dataLength = frames * channels * bytesPerSample;

            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write("RIFF".ToCharArray());
                writer.Write(36 + dataLength);
                writer.Write("WAVE".ToCharArray());
                writer.Write("fmt ".ToCharArray());
                writer.Write(16);
                writer.Write(WaveFormatPcm);
                writer.Write(channels);
                writer.Write(sampleRate);
                writer.Write(sampleRate * channels * bytesPerSample);
                writer.Write((short)(channels * bytesPerSample));
                writer.Write(bits);
                writer.Write("data".ToCharArray());
                writer.Write(dataLength);

                for (int f = 0; f < frames; f++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        double value = Math.Max(-1.0, Math.Min(1.0, samples[c][f]));
                        if (bits == 8)
                        {
                            writer.Write((byte)Math.Round(value * 127 + 128));
                        }
                        else
                        {
                            writer.Write((short)Math.Round(value * 32767));
                        }
                    }
                }
            }
        }
    }
}
