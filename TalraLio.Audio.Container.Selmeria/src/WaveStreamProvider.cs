/*
 * Builds WaveStream objects on a caller's stream. Each call takes a fresh compound file from the
 * factory. It either creates a new structure on the stream or opens the existing one, read only or
 * for update, and then initializes the WaveStream with the security info and, for new containers,
 * the wave format. If initialization throws, the compound file is closed without saving before the
 * exception goes on. OpenWrite decides between creating and opening by the stream's length, and
 * leaves an opened stream positioned at its end.
 */
using System;
using System.IO;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria
{
    /// <summary>
    /// Creates and opens Selmeria containers on a stream. An empty stream is created as a new
    /// container; anything else must already be one.
    /// </summary>
    public class WaveStreamProvider : IWaveStreamProvider
    {
        private readonly ICompoundFileWrapperFactory _compoundFileFactory;

        /// <summary>
        /// The public constructor uses the default factory; the internal one lets another
        /// ICompoundFileWrapperFactory be supplied.
        /// </summary>
        public WaveStreamProvider() : this(new CompoundFileWrapperFactory())
        {
        }

        internal WaveStreamProvider(ICompoundFileWrapperFactory compoundFileFactory)
        {
            _compoundFileFactory = compoundFileFactory;
        }

        public IWaveStream New(Stream srcStream, SecurityInfo securityInfo, WaveFormatEx waveFormat)
        {
            return Create(srcStream, securityInfo, waveFormat);
        }

        public IWaveStream Open(Stream srcStream, SecurityInfo securityInfo)
        {
            // The mode follows the stream, so a stream that cannot write opens read only.
            return OpenExisting(srcStream, securityInfo, srcStream.CanWrite ? CFSUpdateMode.Update : CFSUpdateMode.ReadOnly);
        }

        public IWaveStreamWriter OpenWrite(Stream srcStream, SecurityInfo securityInfo, WaveFormatEx waveFormat = null)
        {
            // An empty stream becomes a new container with waveFormat, which may be null. A
            // non-empty stream is opened for update, and any waveFormat passed in is not used.
            if (srcStream.Length == 0)
            {
                return Create(srcStream, securityInfo, waveFormat);
            }
            var waveStream = OpenExisting(srcStream, securityInfo, CFSUpdateMode.Update);
            // Moving to the end means the writer's next writes come after the audio already
            // stored.
            waveStream.Seek(0, SeekOrigin.End);
            return waveStream;
        }

        public IWaveStreamReader OpenRead(Stream srcStream, SecurityInfo securityInfo)
        {
            return OpenExisting(srcStream, securityInfo, CFSUpdateMode.ReadOnly);
        }

        private WaveStream Create(Stream srcStream, SecurityInfo securityInfo, WaveFormatEx waveFormat)
        {
            if (srcStream == null) throw new ArgumentNullException(nameof(srcStream));
            var compoundFile = _compoundFileFactory.Create();
            compoundFile.Create(srcStream);
            return Initialize(compoundFile, securityInfo, waveFormat);
        }

        private WaveStream OpenExisting(Stream srcStream, SecurityInfo securityInfo, CFSUpdateMode updateMode)
        {
            if (srcStream == null) throw new ArgumentNullException(nameof(srcStream));
            var compoundFile = _compoundFileFactory.Create();
            compoundFile.Open(srcStream, updateMode, CFSConfiguration.Default);
            // An existing container gets a null format here, unlike Create, which passes the
            // caller's.
            return Initialize(compoundFile, securityInfo, null);
        }

        private static WaveStream Initialize(ICompoundFileWrapper compoundFile, SecurityInfo securityInfo, WaveFormatEx waveFormat)
        {
            var waveStream = new WaveStream(compoundFile);
            try
            {
                waveStream.Initialize(securityInfo, waveFormat);
                return waveStream;
            }
            catch
            {
                // Close(false) skips Save and releases the compound file; the bare throw then
                // rethrows the original exception.
                compoundFile.Close(false);
                throw;
            }
        }
    }
}
