/*
 * Reads IMA4 packets from a stream and writes a 16-bit PCM WAVE file. The header is written first
 * with a data size of 0. For each packet group, meaning one packet per channel back to back, each
 * channel is decoded into 64 samples, and the samples are then written interleaved frame by frame.
 * After the loop, the header is rewritten with the size taken from the file length. Each packet
 * restarts from its own header's predictor and step index, so no decoder state crosses packets.
 * Progress is raised each time the whole percentage changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// Decodes Apple IMA4 ADPCM (34-byte packets per channel: a 2-byte big-endian header holding the
	/// 9-bit predictor and 7-bit step index, then 64 four-bit samples, low nibble first) into a
	/// 16-bit PCM WAVE file.
	/// </summary>
	public class IMA4Converter : IAudioConverter
	{
		/// <summary>
		/// Step-index change per nibble. Magnitudes 0 to 3 lower the index by one, and 4 to 7 raise
		/// it by 2, 4, 6 or 8. The sign bit (8) does not affect it.
		/// </summary>
		private static readonly int[] IndexTable = { -1, -1, -1, -1, 2, 4, 6, 8, -1, -1, -1, -1, 2, 4, 6, 8 };

		/// <summary>
		/// 89 step sizes, so valid indexes run from 0 to 88; every index is clamped to that range.
		/// </summary>
		private static readonly int[] StepTable =
		{
			7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45, 50, 55, 60, 66, 73, 80, 88, 97,
			107, 118, 130, 143, 157, 173, 190, 209, 230, 253, 279, 307, 337, 371, 408, 449, 494, 544, 598, 658, 724, 796,
			876, 963, 1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066, 2272, 2499, 2749, 3024, 3327, 3660, 4026, 4428,
			4871, 5358, 5894, 6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635, 13899, 15289, 16818, 18500, 20350,
			22385, 24623, 27086, 29794, 32767
		};

		private const int SamplesPerPacket = 64;

		public event ProgressChangedEventHandler ConversionProgress;

		public string[] GetSupportedFormats()
		{
			return new string[] { "ima4" };
		}

		public void ConvertToPCM(Stream audioStream, string outputFile, AudioFormatData formatData)
		{
			int channels = formatData.NumChannels;
			int bytesPerPacket = (int)formatData.BytesPerPacket;
			// A packet needs at least its 2 header bytes.
			if (channels <= 0 || bytesPerPacket < 2)
			{
				throw new InvalidDataException("The audio format describes an invalid number of channels or packet size.");
			}

			// IMA4 sampleFrames counts packets of 64 frames each.
			long packets = formatData.SampleFrames;
			int percentComplete = 0;
			using (FileStream outFs = File.Open(outputFile, FileMode.Create, FileAccess.ReadWrite))
			using (BinaryWriter writer = new BinaryWriter(outFs))
			{
				WriteHeader(writer, channels, formatData.SampleRate, 0);
				// One read holds the packet for every channel, with channel c starting at c *
				// bytesPerPacket.
				byte[] packet = new byte[bytesPerPacket * channels];
				short[,] samples = new short[channels, SamplesPerPacket];
				for (long p = 0; p < packets; p++)
				{
					// A short read ends decoding. The partial group is dropped, and the header
					// still gets the size of what was written.
					if (audioStream.Read(packet, 0, packet.Length) != packet.Length)
					{
						break;
					}
					for (int c = 0; c < channels; c++)
					{
						DecodePacket(packet, c * bytesPerPacket, bytesPerPacket, samples, c);
					}
					for (int s = 0; s < SamplesPerPacket; s++)
					{
						for (int c = 0; c < channels; c++)
						{
							writer.Write(samples[c, s]);
						}
					}

					// For example, with packets = 200, p = 0 gives 0, which equals the initial
					// value, so no event is raised; p = 1 gives 1. The loop runs only when packets
					// > 0, so the division is by a non-zero value.
					int currentPercent = (int)((p + 1) * 100 / packets);
					if (this.ConversionProgress != null && currentPercent != percentComplete)
					{
						percentComplete = currentPercent;
						this.ConversionProgress(this, new ProgressChangedEventArgs(currentPercent, null));
					}
				}
				writer.Flush();
				// 44 is the byte count of WriteHeader's output, which comes before the sample
				// data.
				int dataSize = (int)outFs.Length - 44;
				writer.Seek(0, SeekOrigin.Begin);
				WriteHeader(writer, channels, formatData.SampleRate, dataSize);
			}
		}

		private static void DecodePacket(byte[] packet, int start, int length, short[,] output, int channel)
		{
			int header = (packet[start] << 8) | packet[start + 1];
			// The top 9 bits become a signed 16-bit predictor with its low 7 bits zero. For
			// example, header 0xFF85 gives predictor -128 and index 5.
			int predictor = (short)(header & 0xFF80);
			// Seven bits can hold up to 127, so the index is capped at 88, the last StepTable
			// entry.
			int index = Math.Min(88, header & 0x7F);
			int sample = 0;
			// Each byte after the header yields the low nibble and then the high nibble. Decoding
			// stops at 64 samples even if the packet is longer.
			for (int i = 2; i < length && sample < SamplesPerPacket; i++)
			{
				byte b = packet[start + i];
				output[channel, sample++] = DecodeNibble(b & 0x0F, ref predictor, ref index);
				if (sample < SamplesPerPacket)
				{
					output[channel, sample++] = DecodeNibble(b >> 4, ref predictor, ref index);
				}
			}
		}

		private static short DecodeNibble(int nibble, ref int predictor, ref int index)
		{
			int step = StepTable[index];
			// diff is step/8, plus step for bit 4, step/2 for bit 2 and step/4 for bit 1. For
			// example, step 16 and nibble 6 give 2 + 16 + 8 = 26, which is added because bit 8 is
			// clear.
			int diff = step >> 3;
			if ((nibble & 4) != 0) diff += step;
			if ((nibble & 2) != 0) diff += step >> 1;
			if ((nibble & 1) != 0) diff += step >> 2;
			predictor += (nibble & 8) != 0 ? -diff : diff;
			// The predictor is clamped to the 16-bit range so the cast back to short cannot wrap.
			predictor = Math.Max(short.MinValue, Math.Min(short.MaxValue, predictor));
			index = Math.Max(0, Math.Min(88, index + IndexTable[nibble]));
			return (short)predictor;
		}

		private static void WriteHeader(BinaryWriter writer, int channels, int sampleRate, int dataSize)
		{
			Encoding enc = Encoding.ASCII;
			writer.Write(enc.GetBytes("RIFF"));
			// The RIFF size counts everything after its own 8-byte id and size field: 36 header
			// bytes plus the data.
			writer.Write(dataSize + 36);
			writer.Write(enc.GetBytes("WAVE"));
			writer.Write(enc.GetBytes("fmt "));
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)channels);
			writer.Write(sampleRate);
			// Byte rate is rate × channels × 2, so 44100 Hz stereo gives 176400, with a block
			// align of 4.
			writer.Write(sampleRate * channels * 2);
			writer.Write((short)(channels * 2));
			writer.Write((short)16);
			writer.Write(enc.GetBytes("data"));
			writer.Write(dataSize);
		}
	}
}
