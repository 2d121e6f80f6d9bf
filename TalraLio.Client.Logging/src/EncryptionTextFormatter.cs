/*
 * Wraps another formatter so that each rendered event is written as one Base64 line holding a
 * hybrid encrypted record. At construction the RSA protector loads the XML key, and the AES
 * protector's key is RSA-encrypted once and then reused for every event. Format renders the inner
 * formatter into memory and AES-encrypts those bytes. EncryptContent then packs version, IV,
 * encrypted key and payload, each with a length prefix.
 */
using System;
using System.IO;
using TalraLio.Client.Logging.Encryption;
using Serilog.Debugging;
using Serilog.Events;
using Serilog.Formatting;
using Convert = System.Convert;

namespace TalraLio.Client.Logging
{
    internal class EncryptionTextFormatter : ITextFormatter
    {
        private readonly ITextFormatter _textFormatter;
        private readonly IAesDataProtector _dataProtector;
        private readonly byte[] _encryptedSymmetricKey;

        /// <summary>
        /// Written first in every record, so a reader can tell the layout before parsing the rest.
        /// </summary>
        private const int EncryptionVersion = 1;

        public EncryptionTextFormatter(ITextFormatter textFormatter, string encryptionKey) : this(new RsaDataProtector(), new AesDataProtector(), textFormatter, encryptionKey)
        {
        }

        public EncryptionTextFormatter(IRsaDataProtector asymmetricDataProtector, IAesDataProtector dataProtector, ITextFormatter textFormatter, string encryptionKey)
        {
            asymmetricDataProtector.FromXmlString(encryptionKey);
            _textFormatter = textFormatter;
            _dataProtector = dataProtector;
            var symmetricKey = _dataProtector.Key;
            _encryptedSymmetricKey = asymmetricDataProtector.Encrypt(symmetricKey, false);
        }

        public void Format(LogEvent logEvent, TextWriter output)
        {
            try
            {
                // Rendering into a buffer with the output's encoding lets the whole event be
                // encrypted as one block; an empty render writes nothing at all.
                var stringWriter = new MemoryStream();
                var stringOutput = new StreamWriter(stringWriter, output.Encoding);
                _textFormatter.Format(logEvent, stringOutput);
                stringOutput.Flush();

                if (stringWriter.Length > 0)
                {
                    output.WriteLine(EncryptContent(stringWriter.ToArray()));
                }
            }
            catch (Exception ex)
            {
                // A failure drops only this event and reports it through SelfLog, rather than
                // throwing into the sink.
                SelfLog.WriteLine($"Failed to encrypt log message, message: {logEvent.MessageTemplate.Text}, error: {ex}");
            }
        }

        private string EncryptContent(byte[] input)
        {
            var encryptedLogEvent = _dataProtector.Encrypt(input);

            using (var outStream = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(outStream))
                {
                    // BinaryWriter writes each int as 4 little-endian bytes, so a reader takes the
                    // version, then reads each length before the bytes it counts.
                    binWriter.Write(EncryptionVersion);
                    binWriter.Write(_dataProtector.IV.Length);  //4 bytes
                    binWriter.Write(_dataProtector.IV); //16 bytes
                    binWriter.Write(_encryptedSymmetricKey.Length); //4 bytes
                    binWriter.Write(_encryptedSymmetricKey);
                    binWriter.Write(encryptedLogEvent.Length);  //4 bytes
                    binWriter.Write(encryptedLogEvent);

                    binWriter.Flush();
                    return Convert.ToBase64String(outStream.ToArray());
                }
            }
        }
    }
}
