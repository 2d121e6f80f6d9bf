/*
 * Wraps a conversion manager from the provider to turn audio files into SELMERIA containers, pull
 * WAV back out of them and report a container's protection. Each conversion or extraction builds a
 * fresh manager inside a ManagerScope, maps any format name or standard tag to a converter
 * WaveFormatEx through the wave format factory, and passes the current SecurityInfo. SecurityInfo
 * is read from the security service on every access. Blank or unrecognised format names map to
 * null. A null format or a null password routes the call to the manager overloads that take
 * neither.
 */
using System;
using System.IO;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Managers;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.Recorder.Constants;
using ConverterWaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Converts imported audio into SELMERIA containers and extracts WAV from them, with the site's
    /// security (encryption mode and site id from the security service). Formats are named as the audio
    /// settings name codecs ("PCM", "GSM 6.10", "Opus"...); a name naming none of them ("NO CODEC")
    /// keeps the source format.
    /// </summary>
    public class AudioConversionWorker : IAudioConversionWorker
    {
        private readonly ISession _session;
        private readonly IConversionManagerProvider _conversionManagerProvider;
        private readonly IWaveStreamProvider _waveStreamProvider;
        private readonly IWaveFormatFactory _waveFormatFactory;

        /// <summary>
        /// Supplies default wave stream and wave format providers, so callers only have to give the
        /// session and the conversion manager provider.
        /// </summary>
        public AudioConversionWorker(ISession session, IConversionManagerProvider conversionManagerProvider)
            : this(session, conversionManagerProvider, new WaveStreamProvider(), new WaveFormatFactory())
        {
        }

        public AudioConversionWorker(ISession session, IConversionManagerProvider conversionManagerProvider,
            IWaveStreamProvider waveStreamProvider, IWaveFormatFactory waveFormatFactory)
        {
            // Only these two arguments are checked for null. The stream provider is first used by
            // GetProtectionLevel, and the format factory by the GetWaveFormat overloads.
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _conversionManagerProvider = conversionManagerProvider ?? throw new ArgumentNullException(nameof(conversionManagerProvider));
            _waveStreamProvider = waveStreamProvider;
            _waveFormatFactory = waveFormatFactory;
        }

        public SecurityInfo SecurityInfo
        {
            get
            {
                // Built anew on every read from the security service's current site data, so
                // nothing is cached between conversions. The site data's encryption mode value is
                // cast straight to EncryptionMode.
                var siteData = _session.GetService<ISecurityService>().GetSiteData();
                return new SecurityInfo((EncryptionMode)siteData.EncryptionMode, siteData.SiteId);
            }
        }

        public IAudioConversionResult ConvertToSelmeria(string srcFilePath, string targetFormatName, string password = null, bool deleteAfterConversion = false)
        {
            using (var manager = Create())
            {
                // A null targetFormat, from a blank or unrecognised name, is passed on as it is.
                // The password alone picks the manager overload, and a null password uses the
                // overload without one.
                var targetFormat = GetWaveFormat(targetFormatName);
                return password == null
                    ? manager.Manager.ConvertFileToSelmeria(srcFilePath, targetFormat, SecurityInfo, deleteAfterConversion)
                    : manager.Manager.ConvertFileToSelmeria(srcFilePath, targetFormat, SecurityInfo, password, deleteAfterConversion);
            }
        }

        public void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath)
        {
            using (var manager = Create())
            {
                manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo);
            }
        }

        public void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath, string password)
        {
            using (var manager = Create())
            {
                manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo, password);
            }
        }

        /// <summary>
        /// Maps the name the same way ConvertToSelmeria does: "GSM 6.10" gives the GSM format, and
        /// "NO CODEC" gives null and so a plain extraction.
        /// </summary>
        public void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath, string targetFormat, string password)
        {
            Extract(srcFilePath, destFilePath, GetWaveFormat(targetFormat), password);
        }

        /// <summary>
        /// Only WAVE_FORMAT_PCM maps to a format. Any other enum value gives null and so takes the
        /// overloads without a format.
        /// </summary>
        public void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath, StandardWaveFormats targetFormat, string password)
        {
            Extract(srcFilePath, destFilePath, GetWaveFormat(targetFormat), password);
        }

        /// <summary>
        /// Opens the container read-only and reads its flags through a wave stream opened with the
        /// current SecurityInfo. A protected and encrypted file returns Protected | Encrypted, and
        /// a file with neither returns None. Both streams are closed before the method returns, and
        /// File.OpenRead throws if the path does not exist.
        /// </summary>
        public AudioProtectionLevels GetProtectionLevel(string selmeriaFilePath)
        {
            var levels = AudioProtectionLevels.None;

            using (var stream = File.OpenRead(selmeriaFilePath))
            using (var waveStream = _waveStreamProvider.Open(stream, SecurityInfo))
            {
                if (waveStream.IsProtected)
                {
                    levels |= AudioProtectionLevels.Protected;
                }

                if (waveStream.IsEncrypted)
                {
                    levels |= AudioProtectionLevels.Encrypted;
                }
            }

            return levels;
        }

        /// <summary>
        /// Picks one of four manager overloads from whether a format and a password were given. A
        /// null format uses the overloads without a format. A non-null password is passed on in
        /// either case.
        /// </summary>
        private void Extract(string srcFilePath, string destFilePath, ConverterWaveFormatEx targetFormat, string password)
        {
            using (var manager = Create())
            {
                if (targetFormat == null)
                {
                    if (password == null)
                    {
                        manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo);
                    }
                    else
                    {
                        manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo, password);
                    }
                }
                else if (password == null)
                {
                    manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo, targetFormat);
                }
                else
                {
                    manager.Manager.ExtractWavFromSelmeriaFile(srcFilePath, destFilePath, SecurityInfo, targetFormat, password);
                }
            }
        }

        private ConverterWaveFormatEx GetWaveFormat(StandardWaveFormats format)
        {
            switch (format)
            {
                case StandardWaveFormats.WAVE_FORMAT_PCM:
                    return ToConverterFormat(_waveFormatFactory.Create(FormatTag.PCM));
                default:
                    return null;
            }
        }

        private ConverterWaveFormatEx GetWaveFormat(string formatName)
        {
            if (string.IsNullOrWhiteSpace(formatName))
            {
                return null;
            }

            // Matching is case-insensitive on substrings and is tried in the order Opus, GSM, PCM.
            // For example, "Opus" becomes "OPUS" and matches the first test, while "PCM" is only
            // caught by the last one.
            var name = formatName.ToUpperInvariant();
            if (name.Contains("OPUS"))
            {
                return ToConverterFormat(_waveFormatFactory.Create(FormatTag.OPUS));
            }

            if (name.Contains("GSM"))
            {
                return ToConverterFormat(_waveFormatFactory.Create(FormatTag.GSM));
            }

            if (name.Contains("PCM"))
            {
                return ToConverterFormat(_waveFormatFactory.Create(FormatTag.PCM));
            }

            return null;
        }

        /// <summary>
        /// Copies the container library's WaveFormatEx onto the converter's own WaveFormatEx type
        /// field by field. A null ExtraData becomes an empty array, so extraData is never null in
        /// the result.
        /// </summary>
        private static ConverterWaveFormatEx ToConverterFormat(WaveFormatEx format)
        {
            return new ConverterWaveFormatEx
            {
                wFormatTag = format.FormatTag,
                nChannels = format.Channels,
                nSamplesPerSec = format.SamplesPerSec,
                nAvgBytesPerSec = format.AvgBytesPerSec,
                nBlockAlign = format.BlockAlign,
                wBitsPerSample = format.BitsPerSample,
                cbSize = format.Size,
                extraData = format.ExtraData ?? new byte[0]
            };
        }

        /// <summary>
        /// Gives each operation its own conversion manager. Every caller wraps it in using, so it
        /// is disposed when the operation ends, even when the operation throws.
        /// </summary>
        private ManagerScope Create() => new ManagerScope(_conversionManagerProvider.CreateConversionManger());

        /// <summary>Disposes the manager after use when it holds resources.</summary>
        private sealed class ManagerScope : IDisposable
        {
            public ManagerScope(IConversionManager manager)
            {
                Manager = manager;
            }

            public IConversionManager Manager { get; }

            public void Dispose() => (Manager as IDisposable)?.Dispose();
        }
    }
}
