/*
 * Parses the top-level FORM chunk of an AIFC file into a flat list of child chunks. COMM, FVER and
 * SoundData become their typed classes, and every other ID becomes a plain ChunkBase that seeks
 * over its body. Loading runs inside ChunkBase.LoadChunkData through the ReadChunkSpecificData
 * override, which ends by checking for the required chunks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TalraLio.Audio.Conversion.Apple.Utils;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	public class FormAIFCChunk : ChunkBase 
	{
		public const string ChunkIdentifier = "FORM";

		public ChunkID formType;

		private List<ChunkBase> chunks = new List<ChunkBase>();

		public FormAIFCChunk()
			: base(ChunkID.LoadID(ChunkIdentifier))
		{
		}

		protected override void ReadChunkSpecificData(Stream stream)
		{
			this.formType = ChunkID.LoadID(stream);

			if (this.formType.ToString() != "AIFC")
			{
				throw new Exception(String.Format("Parsing of AIFC files is currently supported. Format was: '{0}'", this.formType.ToString()));
			}

			// Load all other chunks
			while (stream.Position < stream.Length)
			{
				// Children are read until the stream ends. Each call consumes one whole chunk,
				// including its padding byte.
				chunks.Add(this.LoadChunk(stream));
			}

			// Ensure we have a sane format
			this.Verify();
		}

		private ChunkBase LoadChunk(Stream stream)
		{
			ChunkID chunkID = ChunkID.LoadID(stream);

			ChunkBase chunk = this.CreateBestChunkTypeMatch(chunkID);

			chunk.LoadChunkData(stream, true);

			return chunk;
		}

		/// <summary>
		/// Unknown IDs keep their ID in a plain ChunkBase, so FindFirstChunk can still find them.
		/// </summary>
		private ChunkBase CreateBestChunkTypeMatch(ChunkID chunkID)
		{
			ChunkBase chunk = null;

			switch (chunkID.ToString())
			{
				case CommonChunk.ChunkIdentifier :
					chunk = new CommonChunk();
					break;
				case FormatVersionChunk.ChunkIdentifier :
					chunk = new FormatVersionChunk();
					break;
				case SoundDataChunk.ChunkIdentifier :
					chunk = new SoundDataChunk();
					break;
				default:
					chunk = new ChunkBase(chunkID);
					break;
			}

			return chunk;
		}

		/// <summary>
		/// Returns the first chunk with the given ID; later duplicates are ignored. It returns null
		/// when none exists or when that first match is not of type T.
		/// </summary>
		public T FindFirstChunk<T>(string ID) where T : ChunkBase
		{
			T foundChunk = default(T);

			foreach (ChunkBase chunk in this.chunks)
			{
				if (chunk.ckID.ToString() == ID)
				{
					foundChunk = chunk as T;
					break;
				}
			}

			return foundChunk;
		}

		private void Verify()
		{
			CommonChunk commonChunk = this.FindFirstChunk<CommonChunk>(CommonChunk.ChunkIdentifier);
			SoundDataChunk soundDataChunk = this.FindFirstChunk<SoundDataChunk>(SoundDataChunk.ChunkIdentifier);

			// The version and the other rules are checked only when COMM or SoundData is missing;
			// a file with both passes here.
			if (soundDataChunk == null || commonChunk == null)
			{
				FormatVersionChunk formatVersion = this.FindFirstChunk<FormatVersionChunk>(FormatVersionChunk.ChunkIdentifier);
				if (formatVersion != null && formatVersion.timestamp != FormatVersionChunk.AIFCVersion1)
				{
					throw new Exception("This file contains an unrecognized version of the AIFC standard. Currently only AIFC version 1 (0xA280514) is supported.");
				}

				string exceptionMessage = string.Empty;
				if (soundDataChunk == null && commonChunk == null)
				{
					exceptionMessage = "This file seems to be malformed. Chunks SoundData and COMM are missing.";
				}
				else if (soundDataChunk == null)
				{
					// COMM with zero frames and no SoundData is accepted, so exceptionMessage
					// becomes null and nothing is thrown.
					if (commonChunk.sampleFrames > 0)
					{
						exceptionMessage = "This file seems to be malformed. SoundData chunk is missing.";
					}
					else
					{
						exceptionMessage = null;
					}
				}
				else if (commonChunk == null)
				{
					exceptionMessage = "This file seems to be malformed. COMM chunk is missing.";
				}

				if (exceptionMessage != null)
				{
					throw new Exception(exceptionMessage);
				}
			}
		}
	}
}
