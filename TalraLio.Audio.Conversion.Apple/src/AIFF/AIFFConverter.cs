/*
 * Converts an AIFC file into a PCM output file. It parses the chunk tree and checks that some
 * loaded converter handles the COMM compression type. It then hands the sound data to an IMA4
 * converter or to a linear PCM converter. The file is opened twice: once to parse every chunk, and
 * once to stream the audio from the position the SoundData chunk sets. Inner progress is relayed
 * through OnConversionProgress, and completion or failure is raised asynchronously.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	public class AIFFConverter : AudioFileConverterBase
	{
		public event ProgressChangedEventHandler ConversionProgress;

		public event EventHandler ConversionCompleted;

		public event UnhandledExceptionEventHandler ConversionFailed;

		public AIFFConverter()
			: base()
		{
		}

		/// <summary>
		/// Any exception during parsing or checking, such as a missing file or a non-AIFC header,
		/// is swallowed and reported as false.
		/// </summary>
		public override bool CanConvertFile(string aiffFileName)
		{
			bool supported = false;
			try
			{
				FormAIFCChunk formAIFCChunk = this.LoadAIFFFile(aiffFileName);

				// Passing false makes the check return false instead of throwing for an
				// unsupported compression type.
				supported = this.VerifyCanConvertFile(formAIFCChunk, false);
			}
			catch (Exception)
			{
			}

			return supported;
		}

		private bool DoesConverterSupportFormat(IAudioConverter converter, ChunkID format)
		{
			// Matches the four-character compression ID, as a string, against the converter's
			// list.
			return Array.Exists<string>(converter.GetSupportedFormats(), (x) => { return x == format.ToString(); });
		}

		public override bool ConvertFile(string aiffFileName, string PCMFileName)
		{
			bool conversionSucceeded = false;
			try
			{
				FormAIFCChunk formAIFCChunk = this.LoadAIFFFile(aiffFileName);

				// Throws for an unsupported compression type, so the ignored return value is
				// always true here.
				this.VerifyCanConvertFile(formAIFCChunk, true);

				if (File.Exists(PCMFileName))
				{
					throw new Exception("The output file already exists");
				}

				using (FileStream stream = File.OpenRead(aiffFileName))
				{
					CommonChunk commonChunk = formAIFCChunk.FindFirstChunk<CommonChunk>(CommonChunk.ChunkIdentifier);

					SoundDataChunk soundDataChunk = formAIFCChunk.FindFirstChunk<SoundDataChunk>(SoundDataChunk.ChunkIdentifier);
					if (soundDataChunk != null)
					{
						// Positions the fresh stream at the first audio byte so the converters
						// read only sample data.
						soundDataChunk.MoveToAudioDataStart(stream);
					}

					IMA4Converter ima4Converter = new IMA4Converter();
					LPCMConverter lpcmConverter = new LPCMConverter();

					// IMA4 is tried first, so a type listed by both converters goes to IMA4.
					if (DoesConverterSupportFormat(ima4Converter, commonChunk.compressionType))
					{
						ima4Converter.ConversionProgress += OnConversionProgress;
						AudioFormatData formatData = new AudioFormatData()
						{
							NumChannels = commonChunk.numChannels,
							BitsPerSample = commonChunk.sampleSize,
							SampleRate = (int)commonChunk.sampleRate,
							SampleFrames = commonChunk.sampleFrames,
							BytesPerPacket = 34// needed to correctly decode IMA4 compressed audio (locked to 34 at the moment)
						};
						ima4Converter.ConvertToPCM(stream, PCMFileName, formatData);
					}
					else if (this.DoesConverterSupportFormat(lpcmConverter, commonChunk.compressionType))
					{
						lpcmConverter.ConversionProgress += OnConversionProgress;
						PCMFormattingFlags pcmFormattingFlags = this.DeterminePCMEndianness(commonChunk.compressionType);
						// Rounds the sample size up to whole bytes. For example, size 12 leaves
						// remainder 4 and becomes 16, which is 2 bytes per channel, or a 4-byte
						// packet for stereo.
						uint byteSize = (uint)commonChunk.sampleSize;
						uint remainder = byteSize % 8;
						if (remainder != 0)
						{
							byteSize = byteSize + 8 - remainder;
						}

						// The flags travel to LPCMConverter as the four bytes of a uint in
						// ExtraData, which it reads back with BitConverter.ToUInt32.
						AudioFormatData formatData = new AudioFormatData()
						{
							NumChannels = commonChunk.numChannels,
							BitsPerSample = commonChunk.sampleSize,
							SampleRate = (int)commonChunk.sampleRate,
							SampleFrames = commonChunk.sampleFrames,
							BytesPerPacket = ((byteSize / 8) * (uint)commonChunk.numChannels),
							ExtraData = BitConverter.GetBytes((uint)pcmFormattingFlags)
						};

						lpcmConverter.ConvertToPCM(stream, PCMFileName, formatData);
					}
					conversionSucceeded = true;
					if (this.ConversionCompleted != null)
					{
						// BeginInvoke runs subscribers asynchronously, so they may run after
						// ConvertFile has returned.
						this.ConversionCompleted.BeginInvoke(this, new EventArgs(), null, null);
					}
				}
			}
			catch (Exception ex)
			{
				if (this.ConversionFailed != null)
				{
					// Subscribers are notified asynchronously, and the exception is still rethrown
					// to the caller.
					this.ConversionFailed.BeginInvoke(this, new UnhandledExceptionEventArgs(ex, false), null, null);
				}

				throw;
			}

			return conversionSucceeded;
		}

		/// <summary>
		/// The result also marks float and unsigned 8-bit types; 0 means big-endian signed integer,
		/// which LPCMConverter byte-swaps.
		/// </summary>
		private PCMFormattingFlags DeterminePCMEndianness(ChunkID formatID)
		{
			PCMFormattingFlags pcmFormattingFlags = 0;
			switch (formatID.ToString())
			{
			// Only the sowt ID is little-endian. The ones that fall through to default are
			// big-endian signed integers.
			case "sowt":
				// little endian
				pcmFormattingFlags = PCMFormattingFlags.kCAFLinearPCMFormatFlagIsLittleEndian;
				break;
			case "fl32":
			case "fl64":
				pcmFormattingFlags = PCMFormattingFlags.kCAFLinearPCMFormatFlagIsFloat;
				break;
			case "raw ":
				pcmFormattingFlags = PCMFormattingFlags.kCAFLinearPCMFormatFlagIs8BitUnsigned;
				break;
			case "twos":// signed
			case "in24":
			case "in32":
			case "NONE":
			default:
				pcmFormattingFlags = 0;
				break;
			}
			return pcmFormattingFlags;
		}

		private FormAIFCChunk LoadAIFFFile(string aiffFileName)
		{
			if (!File.Exists(aiffFileName))
			{
				throw new Exception("The input file does not exist");
			}

			FormAIFCChunk formAIFCChunk = null;
			using (FileStream aifcStream = File.OpenRead(aiffFileName))
			{
				formAIFCChunk = this.LoadFORMChunk(aifcStream);
			}

			return formAIFCChunk;
		}

		private FormAIFCChunk LoadFORMChunk(FileStream stream)
		{
			// The first four bytes must spell FORM; LoadChunkData is then told that the ID was
			// already consumed.
			ChunkID chunkID = ChunkID.LoadID(stream);

			if ("FORM" != chunkID.ToString())
			{
				throw new Exception("This file doesn't contain an AIFC standard audio recording.");
			}

			FormAIFCChunk formAIFCChunk = new FormAIFCChunk();
			formAIFCChunk.LoadChunkData(stream, true);

			if (formAIFCChunk.formType.ToString() != "AIFC")
			{
				throw new Exception("This file doesn't contain an AIFC standard audio recording.");
			}

			return formAIFCChunk;
		}

		private bool VerifyCanConvertFile(FormAIFCChunk formAIFCChunk, bool throwIfNotSupported)
		{
			bool supported = true;

			CommonChunk commonChunk = formAIFCChunk.FindFirstChunk<CommonChunk>(CommonChunk.ChunkIdentifier);

			// A file with zero sample frames passes whatever its compression type.
			// IsFormatSupported checks every converter the base class found by reflection, not
			// only the two used by ConvertFile.
			if (commonChunk.sampleFrames > 0 && !this.IsFormatSupported(commonChunk.compressionType.ToString()))
			{
				supported = false;

				if (throwIfNotSupported)
				{
					throw new Exception(String.Format("Only IMA4 is supported by this conversion utility. Format was '{0}'", commonChunk.compressionType.ToString()));
				}
			}

			return supported;
		}

		/// <summary>
		/// Re-raises an inner converter's progress with this converter as sender.
		/// </summary>
		private void OnConversionProgress(object sender, ProgressChangedEventArgs e)
		{
			if (this.ConversionProgress != null)
			{
				this.ConversionProgress.BeginInvoke(this, e, null, null);
			}
		}
	}
}
