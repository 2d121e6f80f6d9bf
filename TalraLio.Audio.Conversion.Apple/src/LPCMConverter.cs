/*
 * Converts linear PCM samples into a WAVE file with a 46-byte header. It reads one sample at a
 * time, makes its bytes little-endian, changes its width or turns float into integer, then writes
 * it. The header is first written as a placeholder and rewritten once the file length is known.
 * Initialise sets _waveFormat and WriteHeader reads it, so one instance must not run two
 * conversions at once.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;

namespace TalraLio.Audio.Conversion.Apple
{
	public class LPCMConverter : IAudioConverter
	{
		private PCMWaveFormat _waveFormat = new PCMWaveFormat();

		public event ProgressChangedEventHandler ConversionProgress;

		/// <summary>
		/// Writes the WAVE header (Subchunk 1), Subchunk 2 and the Data Chunk header
		/// </summary>
		/// <param name="writer">Binary writer to write the information to. At the end of this method the streams pointer should be at write position 46,
		/// ready to receive audio data</param>
		/// <param name="size">Size of the output WAVE file data</param>
		private void WriteHeader(BinaryWriter writer, int size)
		{
			Encoding enc = Encoding.ASCII;

			writer.Write(enc.GetBytes("RIFF")); //Chunk ID
			// The size counts from after these 8 bytes; the first call passes 0, so placeholder
			// values are written until the rewrite.
			writer.Write(size - 8); //Chunk Size - file size minus the first 8 bytes

			writer.Write(enc.GetBytes("WAVE")); //Format

			writer.Write(enc.GetBytes("fmt ")); //Subchunk1ID
			writer.Write(18); //Subchunk1Size - 16 + 2 for the extra data

			writer.Write(this._waveFormat.WaveFormatTag); //AudioFormat
			writer.Write(this._waveFormat.Channels); //number of channels
			writer.Write(this._waveFormat.SampleRate); //sample rate in Hz
			writer.Write(this._waveFormat.AverageBytesPerSecond); // byte rate
			writer.Write(this._waveFormat.BlockAlign); //block align
			writer.Write(this._waveFormat.BitsPerSample); //bits per sample
			// A 16-bit zero cbSize field, which is why the fmt size is 18.
			writer.Write(this._waveFormat.ExtraData); //extra data block size

			writer.Write(enc.GetBytes("data")); //data marker
			// 46 is everything written above: 12 bytes for RIFF, 26 for the fmt chunk and 8 for
			// the data header.
			writer.Write(size - 46); //data size
		}

		private void Initialise(short channels, int sampleRate, short bits, bool isFloatingPoint)
		{
			_waveFormat.Channels = channels;
			_waveFormat.SampleRate = sampleRate;
			_waveFormat.BitsPerSample = bits;
			// WAVE format tag 3 marks IEEE float and 1 marks integer PCM.
			_waveFormat.WaveFormatTag = isFloatingPoint ? (short)3 : (short)1;
		}

		public string[] GetSupportedFormats()
		{
			return new string[]
					{
						"sowt",
						"twos",
						"in24",
						"in32",
						"NONE",
						"lpcm",
						"fl32",
						"fl64",
						"raw "
					};
		}

		private bool IsFloatingPointPCM(PCMFormattingFlags formattingFlags)
		{
			return ((formattingFlags) & PCMFormattingFlags.kCAFLinearPCMFormatFlagIsFloat) != 0;
		}

		public void ConvertToPCM(Stream audioStream, string outputFile, AudioFormatData formatData)
		{
			// Output defaults to 16-bit little-endian integer samples.
			this.ConvertToPCM(audioStream, outputFile, formatData, 16, PCMFormattingFlags.kCAFLinearPCMFormatFlagIsLittleEndian);
		}

		public void ConvertToPCM(Stream audioStream, string outputFile, AudioFormatData formatData, short outputBitsPerSample, PCMFormattingFlags outputFormattingFlags)
		{
			int percentComplete = 0;
			PCMFormattingFlags inputFormatFlags = 0;
			// Shorter ExtraData leaves the flags at 0, meaning big-endian signed integers.
			if (formatData.ExtraData.Length >= 4)
			{
				inputFormatFlags = (PCMFormattingFlags)BitConverter.ToUInt32(formatData.ExtraData, 0);
			}

			if (formatData.NumChannels <= 0 || formatData.BitsPerSample <= 0 || formatData.SampleFrames < 0)
			{
				throw new InvalidDataException("The audio format describes an invalid number of channels, sample size or sample frames.");
			}

			this.Initialise(formatData.NumChannels, formatData.SampleRate, outputBitsPerSample, IsFloatingPointPCM(outputFormattingFlags));
			using (FileStream outFs = File.Open(outputFile, FileMode.Create, FileAccess.ReadWrite))
			{
				using (BinaryWriter writer = new BinaryWriter(outFs))
				{
					using (BinaryReader reader = new BinaryReader(audioStream))
					{
						// Writes a placeholder header for the empty file, which leaves the writer
						// at offset 46.
						this.WriteHeader(writer, (int)outFs.Length);
						// One sample of one channel per read, rounded up to whole bytes: 24 bits
						// gives 3 bytes and 12 bits gives 2.
						byte[] buffer = new byte[(int)Math.Ceiling((float)(formatData.BitsPerSample / 8f))];

						int bytesRead = reader.Read(buffer, 0, buffer.Length);

						// This counts samples, frames times channels. The loop also stops early on
						// a short read at the end of the stream.
						long expectedBytes = formatData.SampleFrames * formatData.NumChannels;
						long samplesWritten = 0;
						while (samplesWritten < expectedBytes && bytesRead == buffer.Length)
						{
							byte[] bytes = this.Convert(buffer, formatData.BitsPerSample, outputBitsPerSample, inputFormatFlags, outputFormattingFlags);
							writer.Write(bytes);
							samplesWritten++;

							// Progress is raised only when the integer percentage changes. With
							// 441,000 samples, for example, every 4,410th sample moves it by one.
							int currentPercent = (int)(samplesWritten * 100 / expectedBytes);
							if (this.ConversionProgress != null && percentComplete != currentPercent)
							{
								percentComplete = currentPercent;
								// The handlers run on the thread pool.
								ProgressChangedEventHandler handler = this.ConversionProgress;
								ProgressChangedEventArgs progressArgs = new ProgressChangedEventArgs(currentPercent, null);
								// The handler was copied into a local first, so the queued call
								// invokes the subscribers present when it was queued.
								System.Threading.ThreadPool.QueueUserWorkItem(state => handler(this, progressArgs));
							}

							bytesRead = audioStream.Read(buffer, 0, buffer.Length);
						}

						writer.Flush();
						// Rewrites the header in place now that outFs.Length includes all samples.
						// Disposing the reader afterward also closes audioStream.
						writer.Seek(0x00, SeekOrigin.Begin);
						this.WriteHeader(writer, (int)outFs.Length);
					}
				}
			}
		}

		/// <summary>
		/// Converts one sample: its bytes are made little-endian, converted, then reversed again if
		/// the output flags lack the little-endian bit. When width and type already match, the
		/// input buffer itself is returned.
		/// </summary>
		public byte[] Convert(byte[] sampleBuffer, int inputBitSize, int outputBitSize, PCMFormattingFlags inputFlags, PCMFormattingFlags outputFlags)
		{
			//Check to see if samples are little endian, reverse them if not
			if (((inputFlags) & PCMFormattingFlags.kCAFLinearPCMFormatFlagIsLittleEndian) == 0)
			{
				Array.Reverse(sampleBuffer, 0, sampleBuffer.Length);
			}

			byte[] output = sampleBuffer;

			if (((inputFlags) & PCMFormattingFlags.kCAFLinearPCMFormatFlagIsFloat) == PCMFormattingFlags.kCAFLinearPCMFormatFlagIsFloat)
			{
				if (((outputFlags) & PCMFormattingFlags.kCAFLinearPCMFormatFlagIsFloat) == 0)
				{
					output = ConvertFloatingPointPCM(sampleBuffer, inputBitSize, outputBitSize);
				}
			}
			else
			{
				//ints
				if (inputBitSize == 8 && ((inputFlags & PCMFormattingFlags.kCAFLinearPCMFormatFlagIs8BitUnsigned) == PCMFormattingFlags.kCAFLinearPCMFormatFlagIs8BitUnsigned))
				{
					// XOR with 0x80 turns unsigned 8-bit into signed; for example, 0x80 becomes
					// 0x00.
					sampleBuffer[0] = ConvertSignedByteToOffsetBinary(sampleBuffer[0]);
				}

				// Widening shifts left and keeps the low bytes: 8 to 16 bits shifts by 8, so 0x7F
				// becomes bytes {0x00, 0x7F}. A shift that is not a multiple of 8 adds shift % 8
				// more.
				if (outputBitSize > inputBitSize)
				{
					int sampleCount = (int)Math.Ceiling((float)(outputBitSize / 8f));
					int val = ToIntFromArray(sampleBuffer);
					int shift = outputBitSize - inputBitSize;
					val <<= shift;
					if (shift % 8 != 0)
					{
						val <<= shift % 8;
					}
					byte[] bytes = BitConverter.GetBytes(val);
					byte[] r = new byte[sampleCount];
					for (int i = 0; i < r.Length; i++)
					{
						r[i] = bytes[i];
					}
					output = r;
				}
				else if (outputBitSize < inputBitSize)
				{
					// Narrowing shifts right: 24 to 16 bits turns {0x56, 0x34, 0x12} into {0x34,
					// 0x12}.
					int sampleCount = (int)Math.Ceiling((float)(outputBitSize / 8f));
					int val = ToIntFromArray(sampleBuffer);
					int shift = inputBitSize - outputBitSize;
					val >>= shift;
					if (shift % 8 != 0)
					{
						val <<= shift % 8;
					}
					byte[] r = new byte[sampleCount];
					byte[] bytes = BitConverter.GetBytes(val);
					for (int i = 0; i < r.Length; i++)
					{
						r[i] = bytes[i];
					}

					output = r;
				}

				// WAVE 8-bit data is unsigned, so signed output is flipped to offset binary.
				if (outputBitSize == 8)
				{
					output[0] = ConvertSignedByteToOffsetBinary(output[0]);
				}
			}

			if (((outputFlags) & PCMFormattingFlags.kCAFLinearPCMFormatFlagIsLittleEndian) == 0)
			{
				Array.Reverse(output, 0, output.Length);
			}

			return output;
		}

		/// <summary>
		/// Assembles up to four bytes, little-endian, with no sign extension: {0x34, 0x12} gives
		/// 0x1234.
		/// </summary>
		public int ToIntFromArray(byte[] inputBytes)
		{
			int i = 0;
			for (int byteIndex = 0; byteIndex < 4 && byteIndex < inputBytes.Length; byteIndex++)
			{
				i |= inputBytes[byteIndex] << (byteIndex * 8);
			}
			return i;
		}

		/// <summary>
		/// Scales a float by 2^(n-1) - 0.5 and floors it, then keeps the low bytes little-endian.
		/// For 16 bits, 1.0 gives 32767, 0.5 gives 16383 and -1.0 gives -32768.
		/// </summary>
		private byte[] ConvertFloatingPointPCM(byte[] sampleBuffer, int inputBitSize, int outputBitSize)
		{
			byte[] returnBytes = new byte[(int)Math.Ceiling((float)(outputBitSize / 8f))];
			if (inputBitSize == 64)
			{
				double precision = 1 / (Math.Pow(2, (outputBitSize - 1)) - 0.5);
				int val = (int)Math.Floor(BitConverter.ToDouble(sampleBuffer, 0) / precision);
				if (outputBitSize % 8 != 0)
				{
					val <<= outputBitSize % 8;
				}
				byte[] bytes = BitConverter.GetBytes(val);
				for (int i = 0; i < returnBytes.Length; i++)
				{
					returnBytes[i] = bytes[i];
				}
			}
			else if (inputBitSize == 32)
			{
				double precision = 1 / (Math.Pow(2, (outputBitSize - 1)) - 0.5);
				int val = (int)Math.Floor(BitConverter.ToSingle(sampleBuffer, 0) / precision);
				if (outputBitSize % 8 != 0)
				{
					val <<= outputBitSize % 8;
				}
				byte[] bytes = BitConverter.GetBytes(val);
				for (int i = 0; i < returnBytes.Length; i++)
				{
					returnBytes[i] = bytes[i];
				}
			}
			else
			{
				throw new Exception("Sample bit sizes other than 32 and 64 are not supported for floating point PCM.");
			}

			if (outputBitSize == 8)
			{
				returnBytes[0] = ConvertSignedByteToOffsetBinary(returnBytes[0]);
			}

			return returnBytes;
		}

		private byte ConvertSignedByteToOffsetBinary(byte input)
		{
			return (byte)(input ^ 0x80);
		}
	}
}
