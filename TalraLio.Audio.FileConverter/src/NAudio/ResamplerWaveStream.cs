/*
 * Wraps a WaveStream in a Media Foundation resampler and reports the output's Length and Position
 * by scaling the source's byte counts by the ratio of the two sample rates. Reads go straight to
 * the resampler, and setting Position moves the source and then repositions the resampler.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Audio.FileConverter.NAudio
{
    [ExcludeFromCodeCoverage]
    internal class ResamplerWaveStream : WaveStream
    {
        private readonly WaveStream _srcStream;
        private readonly MediaFoundationResampler _resampler;
        private readonly int _destSampleRate;
        private readonly int _srcSampleRate;

        public ResamplerWaveStream(WaveStream srcStream, WaveFormat outputFormat)
        {
            _srcSampleRate = srcStream.WaveFormat.SampleRate;
            _destSampleRate = outputFormat.SampleRate;
            _srcStream = srcStream;
            _resampler = new MediaFoundationResampler(srcStream, outputFormat);
            // Length is fixed at construction. For example, 960000 source bytes resampled from
            // 48000 Hz to 16000 Hz give 320000. The scaling uses only the two sample rates.
            Length = SourceToDest(_srcStream.Length);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _resampler.Read(buffer, offset, count);
        }

        public override WaveFormat WaveFormat
        {
            get { return _resampler.WaveFormat; }
        }

        public override long Length { get; }

        public override long Position
        {
            get { return SourceToDest(_srcStream.Position); }
            set
            {
                _srcStream.Position = DestToSource(value);
                // Reposition makes the resampler drop the data it buffered from the old source
                // position.
                _resampler.Reposition();
            }
        }

        private long SourceToDest(long sourceBytes)
        {
            // Convert.ToInt64 rounds the double to the nearest integer, so the result need not
            // fall on a block boundary.
            return Convert.ToInt64(((_destSampleRate*1.0)/_srcSampleRate) * sourceBytes);
        }

        private long DestToSource(long destBytes)
        {
            return Convert.ToInt64(((_srcSampleRate*1.0)/_destSampleRate) * destBytes);
        }
    }
}
