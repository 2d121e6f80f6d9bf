/*
 * Thin instance wrappers over NAudio's static ACM and Media Foundation encoder calls; each method
 * forwards its arguments unchanged, so converters can take them as interfaces. AddLocalDriver adds
 * a local ACM driver and returns a wrapper holding the AcmDriver. RemoveLocalDriver unwraps that
 * same wrapper, so callers keep it from add to remove.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using NAudio.Wave.Compression;

namespace TalraLio.Audio.FileConverter.NAudio.Wrappers
{
    internal interface IAcmDriverWrapper
    {
        AcmDriver Driver { get; }
    }

    internal interface IAcmWrapper
    {
        WaveFormat SuggestPcmFormat(WaveFormat compressedFormat);
        bool IsCodecInstalled(string shortName);
        IAcmDriverWrapper AddLocalDriver(string driverFile);
        void RemoveLocalDriver(IAcmDriverWrapper driver);
    }

    internal class AcmWrapper : IAcmWrapper
    {
        /// <summary>
        /// Asks ACM for the PCM format that the given compressed format decodes to.
        /// </summary>
        public WaveFormat SuggestPcmFormat(WaveFormat compressedFormat) => AcmStream.SuggestPcmFormat(compressedFormat);

        public bool IsCodecInstalled(string shortName) => AcmDriver.IsCodecInstalled(shortName);

        public IAcmDriverWrapper AddLocalDriver(string driverFile) => new AcmDriverWrapper(AcmDriver.AddLocalDriver(driverFile));

        /// <summary>
        /// Only the Driver property is used, so any IAcmDriverWrapper whose Driver came from
        /// AcmDriver.AddLocalDriver can be removed here.
        /// </summary>
        public void RemoveLocalDriver(IAcmDriverWrapper driver) => AcmDriver.RemoveLocalDriver(driver.Driver);

        private class AcmDriverWrapper : IAcmDriverWrapper
        {
            public AcmDriverWrapper(AcmDriver driver)
            {
                Driver = driver;
            }

            public AcmDriver Driver { get; }
        }
    }

    internal interface IMediaFoundationEncoderWrapper
    {
        void EncodeToWma(IWaveProvider source, string outputFile, int desiredBitRate);
        void EncodeToMp3(IWaveProvider source, string outputFile, int desiredBitRate);
    }

    internal class MediaFoundationEncoderWrapper : IMediaFoundationEncoderWrapper
    {
        /// <summary>
        /// Both encoders write straight to outputFile from the provider's data, with the bit rate
        /// passed through unchanged.
        /// </summary>
        public void EncodeToWma(IWaveProvider source, string outputFile, int desiredBitRate) => MediaFoundationEncoder.EncodeToWma(source, outputFile, desiredBitRate);

        public void EncodeToMp3(IWaveProvider source, string outputFile, int desiredBitRate) => MediaFoundationEncoder.EncodeToMp3(source, outputFile, desiredBitRate);
    }
}
