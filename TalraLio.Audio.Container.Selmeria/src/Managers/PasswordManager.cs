/*
 * Stores and checks a password record kept in a compound file stream named "Password". The
 * constructor opens or creates that stream and loads up to 512 bytes into a fixed buffer. When
 * anything was read, it picks a crypto provider from those bytes and asks it whether the record is
 * protected. CheckPassword and AddPassword rely on that provider, the buffer and the protected
 * flag, so every later call depends on what the constructor loaded.
 */
using System;
using System.Linq;
using System.Text;
using TalraLio.Audio.Container.Selmeria.Cryptography;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Managers
{
    internal class PasswordManager : IPasswordManager
    {
        private readonly ICfStreamWrapper _stream;
        private bool _protected;
        private const int PASSWORD_MAX = 256;
        /// <summary>
        /// Passwords are encoded as UTF-16, two bytes per character, so 256 characters give 512
        /// bytes.
        /// </summary>
        private const int PASSWORD_MAX_BYTES = PASSWORD_MAX * 2;
        private readonly byte[] _password;
        private ICryptoProvider _cryptoProvider;


        public PasswordManager(ICompoundFileWrapper compoundFile)
        {
            if (compoundFile == null)
            {
                throw new ArgumentNullException("compoundFile");
            }

            _password = new byte[PASSWORD_MAX_BYTES];
            if (compoundFile.IsNewFile)
            {
                _stream = compoundFile.CreateStream("Password");
                return;
            }
            if (compoundFile.TryGetStream("Password", out _stream))
            {
                // An empty stream leaves the provider null and the record unprotected.
                if (_stream.Read(_password, 0, _password.Length) > 0)
                {
                    _cryptoProvider = GetCryptoProvider(_password);
                    _protected = _cryptoProvider.IsProtected(_password);
                }
                return;
            }
            // With no stored stream, a read-only file gets no stream at all.
            if (!compoundFile.ReadOnly)
            {
                _stream = compoundFile.CreateStream("Password");
            }
        }

        public bool IsProtected()
        {
            return _protected;
        }

        public bool CheckPassword(string password)
        {
            bool result = false;
            // An unprotected file accepts any input, null included.
            if (!_protected)
            {
                result = true;
            }
            else if (!string.IsNullOrEmpty(password))
            {
                result = CheckUnicodePassword(password);
                // Records in the RC4 format may also have been written from an ANSI-encoded
                // password, so that form is tried second.
                if (!result && _cryptoProvider is RC4CryptoProvider)
                {
                    result = CheckAnsiPassword(password);
                }
            }
            return result;
        }

        public void AddPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Invalid password, must have a length greater than zero");
            }
            // New passwords are always written with the hash-schema provider, replacing an RC4
            // provider loaded from the file.
            if (_cryptoProvider == null || _cryptoProvider is RC4CryptoProvider)
            {
                _cryptoProvider = GetCryptoProvider();
            }
            // Input is capped at 255 characters: a 300-character password keeps 255 characters,
            // which is 510 bytes.
            int length = Math.Min(PASSWORD_MAX - 1, password.Length);
            byte[] unicodePasswordData = new byte[length * 2];
            Encoding.Unicode.GetBytes(password, 0, length, unicodePasswordData, 0);
            byte[] hashData = _cryptoProvider.Protect(unicodePasswordData, null);
            Array.Clear(_password, 0, PASSWORD_MAX_BYTES);
            Array.Copy(hashData, 0, _password, 0, hashData.Length);
            // Truncating first leaves no old bytes, and the whole zero-padded 512-byte buffer is
            // then written.
            _stream.SetLength(0);
            _stream.Write(_password, 0, _password.Length);
            _protected = true;
        }

        public void RemovePassword()
        {
            // Only the stream and the flag change; the in-memory buffer and provider stay as
            // loaded.
            _stream.SetLength(0);
            _protected = false;
        }

        private bool CheckUnicodePassword(string password)
        {
            if (password.Length > 0)
            {
                int length = Math.Min(PASSWORD_MAX - 1, password.Length);
                byte[] passwordData = new byte[length * 2];
                int index = 0;
                // The RC4 layout is a 512-byte buffer with marker 0x01 at index 0 and UTF-16 text
                // from index 1, so 255 characters fill indices 1 to 510.
                if (_cryptoProvider is RC4CryptoProvider)
                {
                    passwordData = new byte[PASSWORD_MAX_BYTES];
                    passwordData[0] = 0x01;
                    index = 1;
                }
                Encoding.Unicode.GetBytes(password, 0, length, passwordData, index);
                // Reusing the salt held in the stored record lets an equal password produce the
                // same bytes; only as many stored bytes as the hash length are compared.
                byte[] salt = _cryptoProvider.GetSalt(_password);
                byte[] providerCrypto = _cryptoProvider.Protect(passwordData, salt);
                byte[] shortenedWrappedPassword = new byte[providerCrypto.Length];
                Array.Copy(_password, 0, shortenedWrappedPassword, 0, shortenedWrappedPassword.Length);
                return shortenedWrappedPassword.SequenceEqual(providerCrypto);
            }
            return false;
        }

        private bool CheckAnsiPassword(string password)
        {
            if (password.Length > 0)
            {
                int length = Math.Min(PASSWORD_MAX - 1, password.Length);
                // Uses a 256-byte buffer with the same 0x01 marker, followed by the text in the
                // system default code page, and hashes it without a salt.
                byte[] unicodePasswordData = new byte[PASSWORD_MAX];
                unicodePasswordData[0] = 0x01;
                Encoding.Default.GetBytes(password, 0, length, unicodePasswordData, 1);
                byte[] hashData = _cryptoProvider.Protect(unicodePasswordData, null);
                return _password.Take(hashData.Length).SequenceEqual(hashData);
            }
            return false;
        }

        private static ICryptoProvider GetCryptoProvider(byte[] password = null)
        {
            // Stored data the hash-schema provider cannot read is treated as RC4; with no data the
            // hash-schema provider is chosen.
            if (password != null && !HashSchemaCryptoProvider.IsSupported(password))
            {
                return new RC4CryptoProvider();
            }
            return new HashSchemaCryptoProvider();
        }
    }
}
