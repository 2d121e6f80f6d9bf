/*
 * Opens or creates the "Data" or "Wave" stream inside the compound file and wraps it in a data
 * stream. A cipher transform is added only for "Data", and only when encryption is configured.
 * Initialize must run before Create, because Create reads both fields it sets.
 */
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.External;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Components
{
    /// <summary>
    /// "Data" holds the recorded audio, enciphered when the security settings carry a key;
    /// "Wave" holds the plain wave header.
    /// </summary>
    internal class DataStreamFactory : IDataStreamFactory
    {
        private ICompoundFileWrapper _compoundFile;
        private ISecurityManager _securityManager;

        public void Initialize(ICompoundFileWrapper compoundFile, ISecurityManager securityManager)
        {
            _compoundFile = compoundFile;
            _securityManager = securityManager;
        }

        public IDataStream Create(DataSource source)
        {
            // Any source other than Data maps to Wave.
            string name = source == DataSource.Data ? "Data" : "Wave";
            ICfStreamWrapper stream;
            // A new file always gets a fresh stream. An existing file reuses its stream and
            // creates one only when the stream is missing and the file is writable; a read-only
            // file without it throws.
            if (_compoundFile.IsNewFile)
            {
                stream = _compoundFile.CreateStream(name);
            }
            else if (!_compoundFile.TryGetStream(name, out stream))
            {
                if (_compoundFile.ReadOnly)
                {
                    throw new WaveStreamException($"Invalid Selmeria wave stream, the internal '{name}' stream does not exist");
                }
                stream = _compoundFile.CreateStream(name);
            }

            AesCtrCryptoTransform transform = null;
            var settings = _securityManager?.EncryptionSettings;
            // Wave is never enciphered. A missing security manager or settings, a Disabled mode or
            // a null key also leaves the stream plain.
            if (source == DataSource.Data && settings != null && settings.EncryptionMode != EncryptionMode.Disabled && settings.Key != null)
            {
                transform = new AesCtrCryptoTransform(settings.Key, settings.Nonce);
            }
            return new DataStream(stream, transform);
        }
    }
}
