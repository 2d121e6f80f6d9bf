/*
 * Holds the WAVE fmt fields that LPCMConverter writes. Setting Channels, SampleRate or
 * BitsPerSample recomputes BlockAlign and AverageBytesPerSecond, with the sample size rounded up
 * to whole bytes. For example, stereo 16-bit at 44100 Hz gives 4 and 176400.
 */
using System;

namespace TalraLio.Audio.Conversion.Apple
{
	public class PCMWaveFormat
	{
		private short _channels;
		/// <summary>
		/// Writing this public field directly skips the AverageBytesPerSecond update that the
		/// SampleRate setter performs.
		/// </summary>
		public int _sampleRate;
		private short _bitsPerSample;

		public short WaveFormatTag { get; set; }

		public short Channels
		{
			get
			{
				return this._channels;
			}
			set
			{
				this._channels = value;

				this.CalculateBlockAlign();

				this.CalculateAverageBytesPerSecond();
			}
		}

		public int SampleRate
		{
			get
			{
				return this._sampleRate;
			}
			set
			{
				this._sampleRate = value;

				this.CalculateAverageBytesPerSecond();
			}
		}

		public int AverageBytesPerSecond { get; private set; }

		public short BlockAlign { get; private set; }

		public short BitsPerSample
		{
			get
			{
				return this._bitsPerSample;
			}
			set
			{
				this._bitsPerSample = value;

				this.CalculateBlockAlign();

				this.CalculateAverageBytesPerSecond();
			}
		}

		public short ExtraData { get; private set; }

		public PCMWaveFormat()
		{
			// These defaults give BlockAlign 2 and 22050 bytes per second until Initialise
			// replaces them.
			this.WaveFormatTag = 1; 
			this.Channels = 1;
			this.SampleRate = 11025;
			this.BitsPerSample = 16;
			this.ExtraData = 0;
		}

		private void CalculateBlockAlign()
		{
			// 12 bits rounds up to 2 bytes, so stereo gives a BlockAlign of 4.
			this.BlockAlign = (short)(this.Channels * ((int)Math.Ceiling((float)(this.BitsPerSample / 8f))));
		}

		private void CalculateAverageBytesPerSecond()
		{
			this.AverageBytesPerSecond = this.SampleRate * ((int)Math.Ceiling((float)(this.BitsPerSample / 8f))) * this.Channels;
		}
	}
}
