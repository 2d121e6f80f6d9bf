/*
 * Checks the client's logging set-up: settings read through IAppSettingsProvider build a Serilog
 * logger whose file lines are encrypted, and the parts behind it (the AES protector, the event id
 * provider, level parsing and the legacy level adapter) are tested one at a time. Settings come
 * from an in-memory dictionary and event-log creation always answers false.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TalraLio.Client.Logging;
using TalraLio.Client.Logging.Encryption;
using TalraLio.Client.Logging.Wrappers;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;

namespace TalraLio.Common.Tests
{
    public class LoggingTests
    {
        private class Settings : IAppSettingsProvider
        {
            private readonly Dictionary<string, string> _values;
            public Settings(Dictionary<string, string> values) { _values = values; }
            public T GetAppSetting<T>(string key, T defaultValue) where T : IConvertible
            {
                // A missing key gives the default; a present value is converted from text, so
                // "false" becomes false for a bool setting, and text that cannot be converted
                // throws.
                return _values.TryGetValue(key, out var text) ? (T)Convert.ChangeType(text, typeof(T)) : defaultValue;
            }
        }

        private class NoEventLog : IEventLogWrapper
        {
            public bool CreateLogIfNecessary(string logName, string logSource) => false;
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "talralio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Reads one line as EncryptionTextFormatter lays it out: version, IV, RSA-wrapped AES key, ciphertext.
        private static string DecryptLine(string line, RSACryptoServiceProvider rsa)
        {
            // The line is base64; after the Int32 version, each field is an Int32 length followed
            // by that many bytes.
            using (var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(line))))
            {
                Assert.Equal(1, reader.ReadInt32());
                var iv = reader.ReadBytes(reader.ReadInt32());
                var wrappedKey = reader.ReadBytes(reader.ReadInt32());
                var cipherText = reader.ReadBytes(reader.ReadInt32());
                // Decrypt with false unwraps the AES key with PKCS#1 v1.5 padding rather than
                // OAEP, which has to match how the formatter wrapped it.
                using (var aes = new AesManaged { Key = rsa.Decrypt(wrappedKey, false), IV = iv, Padding = PaddingMode.PKCS7 })
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length));
                }
            }
        }

        [Fact]
        public void EventLoggedThroughApiLoggerEndsInEncryptedFileThatDecryptsToTheEvent()
        {
            var folder = NewFolder();
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                var settings = new Settings(new Dictionary<string, string>
                {
                    ["logging:minimumLevel"] = "Information",
                    ["logging:file.path"] = Path.Combine(folder, "TalraLio-Hub.log"),
                    ["LoggingEncryptionKey"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(rsa.ToXmlString(false))),
                });

                var configuration = new LogConfiguration(settings, new LogBuilder(), new NoEventLog(), new DirectoryWrapper());
                var logger = new TalraLio.Client.API.Logging.Logger(configuration.CreateLogger());
                logger.Info("Saved {Count} items", 3);
                // The lines must be on disk before the folder is read, so Serilog's static Log is
                // closed and flushed first.
                Serilog.Log.CloseAndFlush();

                // Reading every file in the folder keeps the check independent of the exact name
                // the sink derives from the configured path.
                var lines = Directory.GetFiles(folder).SelectMany(File.ReadAllLines).ToList();
                Assert.NotEmpty(lines);
                // No line may show the message text in the clear.
                Assert.DoesNotContain(lines, l => l.Contains("Saved"));
                var events = lines.Select(l => DecryptLine(l, rsa)).ToList();
                // The decrypted event is JSON carrying the raw template under "@mt" and Count as
                // the number 3, not the rendered message.
                Assert.Contains(events, e => e.Contains("\"@mt\":\"Saved {Count} items\"") && e.Contains("\"Count\":3"));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SamePlainTextEncryptedTwiceGivesDifferentCipherTextsThatBothDecrypt()
        {
            var plainText = Encoding.UTF8.GetBytes("{\"@mt\":\"Saved {Count} items\",\"Count\":3}");
            using (var protector = new AesDataProtector())
            {
                var first = protector.Encrypt(plainText);
                // IV is read after each Encrypt because a new one is expected each time while Key
                // stays the same.
                var firstIV = protector.IV;
                var second = protector.Encrypt(plainText);
                var secondIV = protector.IV;

                // Same key and plaintext but different IVs must give different ciphertexts.
                Assert.NotEqual(first, second);
                foreach (var (cipherText, iv) in new[] { (first, firstIV), (second, secondIV) })
                {
                    using (var aes = new AesManaged { Key = protector.Key, IV = iv, Padding = PaddingMode.PKCS7 })
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        Assert.Equal(plainText, decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length));
                    }
                }
            }
        }

        [Fact]
        public void UnreadableMinimumLevelEscapesAsConfigurationError()
        {
            var settings = new Settings(new Dictionary<string, string> { ["logging:minimumLevel"] = "Loud" });
            // "Loud" is not a Serilog level, and the constructor itself must throw, before any
            // logger is built.
            Assert.Throws<ConfigurationErrorsException>(() =>
                new LogConfiguration(settings, new LogBuilder(), new NoEventLog(), new DirectoryWrapper()));
        }

        [Fact]
        public void EventIdOutsideUshortRangeFallsBackToDefault()
        {
            var provider = new CustomEventIdProvider(7);
            var logEvent = new LogEvent(DateTimeOffset.Now, LogEventLevel.Error, null,
                new MessageTemplate("m", Enumerable.Empty<MessageTemplateToken>()),
                new[] { new LogEventProperty("BhEventId", new ScalarValue(70000)) });
            // 70000 exceeds ushort's 65535, so the property cannot be used as an id and the 7
            // given to the constructor comes back.
            Assert.Equal((ushort)7, provider.ComputeEventId(logEvent));
        }

        [Fact]
        public void LegacyAdapterReportsWarningsLevelForWarningMinimum()
        {
            var settings = new Settings(new Dictionary<string, string>
            {
                ["logging:minimumLevel"] = "Warning",
                ["logging:file.enabled"] = "false",
            });
            var logger = new LogConfiguration(settings, new LogBuilder(), new NoEventLog(), new DirectoryWrapper()).CreateLogger();
            // A Warning minimum must map to LOG_WARNINGS on the legacy logger.
            Assert.Equal(TalraLio.Logging.LogLevel.LOG_WARNINGS, logger.GetLegacyEventLogger().LogLevel);
        }
    }
}
