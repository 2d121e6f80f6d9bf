using NAudio.Wave;

namespace TalraLio.Audio.FileConverter.NAudio
{
    internal interface IConversionBuilder
    {
        IConversionBuilder FromSource(WaveStream source);
        IConversionBuilder WithConversionTo(WaveFormat targetFormat);
        WaveStream Create();
    }

    /// <summary>
    /// Builds the ACM chain from a source to a target format: compressed sources are decoded to
    /// PCM first, then converted to the target unless they already match it.
    /// </summary>
    internal class ConversionBuilder : IConversionBuilder
    {
        private WaveStream _source;
        private WaveFormat _target;

        public IConversionBuilder FromSource(WaveStream source)
        {
            return new ConversionBuilder { _source = source, _target = _target };
        }

        public IConversionBuilder WithConversionTo(WaveFormat targetFormat)
        {
            return new ConversionBuilder { _source = _source, _target = targetFormat };
        }

        public WaveStream Create()
        {
            WaveStream stream = _source;
            if (_target == null || stream.WaveFormat.Equals(_target))
            {
                return stream;
            }
            if (stream.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
            {
                stream = WaveFormatConversionStream.CreatePcmStream(stream);
                if (stream.WaveFormat.Equals(_target))
                {
                    return stream;
                }
            }
            return new WaveFormatConversionStream(_target, stream);
        }
    }
}
