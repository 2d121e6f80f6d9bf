/*
 * Sets up and checks the encryption settings of a compound file, using an AEAD cipher that
 * defaults to AES in GCM mode. Initialize takes one of three paths. When a "DataEx" stream exists,
 * it reads the stored settings, checks that the mode matches, derives the key from the site id and
 * verifies it. When the file is new and a mode is requested, it generates settings, writes them
 * and saves the file. Otherwise encryption is disabled. EncryptionSettings is set only once
 * Initialize has run, and failures surface as SecurityException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using TalraLio.Audio.Container.Selmeria.Components;
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace TalraLio.Audio.Container.Selmeria.Managers
{
    internal class SecurityManager : ISecurityManager
    {
        private ISecurityStream _stream;

        /// <summary>
        /// One cipher instance is shared by GenerateEncryptionData and Verify and is reinitialized
        /// before each use.
        /// </summary>
        private readonly IAeadCipher _cipher;
        /// <summary>
        /// This is known plaintext that is encrypted when the file is created and expected again
        /// after decryption in Verify.
        /// </summary>
        private readonly byte[] _validationData = { 0x54, 0x52, 0x55, 0x45 }; // TRUE
        private readonly ICompoundFileWrapper _compoundFile;
        /// <summary>
        /// Builds a GCM cipher over an AES engine; the second constructor lets callers supply
        /// another AEAD cipher.
        /// </summary>
        public SecurityManager(ICompoundFileWrapper compoundFile) : this(compoundFile, new GcmBlockCipher(new AesEngine())) {}

        public SecurityManager(ICompoundFileWrapper compoundFile, IAeadCipher blockCipher)
        {
            if (compoundFile == null)
            {
                throw new ArgumentNullException("compoundFile");
            }
            if (blockCipher == null)
            {
                throw new ArgumentNullException("blockCipher");
            }

            _cipher = blockCipher;
            _compoundFile = compoundFile;
        }

        public void Initialize(SecurityInfo securityInfo)
        {
            if (securityInfo == null)
            {
                throw new ArgumentNullException("securityInfo");
            }
            try
            {
                InitializeInternal(securityInfo);
            }
            catch (Exception innerException) when (!(innerException is SecurityException))
            {
                throw new SecurityException("Failed to initialize the security manager", innerException);
            }
        }

        private void InitializeInternal(SecurityInfo securityInfo)
        {
            if (_compoundFile.StreamExists("DataEx"))
            {
                _stream = new SecurityStream(_compoundFile);
                EncryptionSettings = _stream.ReadSecurityData();
                // The mode stored in the file wins: a caller asking for a different mode is
                // rejected before any key is derived.
                if (EncryptionSettings.EncryptionMode != securityInfo.EncryptionMode)
                {
                    throw new SecurityException("Invalid security info, the encryption mode of the wave stream does not match that of the security info provided");
                }
                // The key is rebuilt from the supplied site id and then checked against the stored
                // validation data, so a wrong site id fails in Verify.
                EncryptionSettings.SetKey(GeneratePrivateKey(securityInfo.EncryptionMode, securityInfo.SiteId));
                Verify(EncryptionSettings, securityInfo);
            }
            else if (_compoundFile.IsNewFile && securityInfo.EncryptionMode != 0)
            {
                if (_compoundFile.ReadOnly)
                {
                    throw new InvalidOperationException("Cannot write security data to a readonly stream");
                }
                _stream = new SecurityStream(_compoundFile);
                byte[] privateKey = GeneratePrivateKey(securityInfo.EncryptionMode, securityInfo.SiteId);
                EncryptionSettings = GenerateEncryptionData(privateKey, securityInfo);
                // The security data is saved to the file right away rather than waiting for a
                // later save.
                EncryptionSettings.SetKey(privateKey);
                _stream.WriteSecurityData(EncryptionSettings);
                _compoundFile.Save();
            }
            else
            {
                EncryptionSettings = new EncryptionSettings(EncryptionMode.Disabled);
            }
        }

        public EncryptionSettings EncryptionSettings { get; private set; }

        private byte[] GeneratePrivateKey(EncryptionMode encMode, byte[] encryptionId)
        {
            List<byte> trueEncryptionKey = new List<byte>();
            // A null id or any length other than 32 raises SecurityException, with the message
            // reporting the actual length or "null".
            if (encryptionId != null && encryptionId.Length == 32)
            {
                // Site modes XOR each of the 32 id bytes with a fixed mask; other modes use a copy
                // of the id as the key.
                if (encMode == EncryptionMode.SiteCompatibility || encMode == EncryptionMode.Site)
                {
                    byte[] keyMask = {
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                    };
                    for (int index = 0; index < 32; index++)
                    {
                        trueEncryptionKey.Add(Convert.ToByte(keyMask[index] ^ encryptionId[index]));
                    }
                }
                else
                {
                    trueEncryptionKey = new List<byte>(encryptionId);
                }
            }
            else
            {
                throw new SecurityException("Invalid encryption key length. Required 32, " +
                                            $"Actual: {(encryptionId == null ? null : encryptionId.Length.ToString()) ?? "null"}");
            }
            return trueEncryptionKey.ToArray();
        }

        private EncryptionSettings GenerateEncryptionData(byte[] privateKey, SecurityInfo securityInfo)
        {
            EncryptionSettings encryptionSettings;
            byte[] validationNonce;
            byte[] encryptedValidationData;
            // Each new settings object gets a fresh random 16-byte nonce.
            encryptionSettings = new EncryptionSettings(securityInfo.EncryptionMode, GenerateNonce());
            // SiteCompatibility stores a SHA-256 digest of the site id for later comparison
            // instead of encrypted validation data.
            if (securityInfo.EncryptionMode == EncryptionMode.SiteCompatibility)
            {
                encryptionSettings.SetSiteIdDigest(GetSiteIdDigest(securityInfo.SiteId));
            }
            else
            {
                validationNonce = new byte[16];
                RandomGenerator.Fill(validationNonce);

                // The tag is 96 bits and uses its own random nonce, so encrypting the 4 validation
                // bytes yields 4 + 12 = 16 output bytes, which GetOutputSize accounts for.
                var parametersWithIV = new AeadParameters(new KeyParameter(privateKey), 96, validationNonce);
                _cipher.Init(true, parametersWithIV);
                encryptedValidationData = new byte[_cipher.GetOutputSize(_validationData.Length)];
                var length = _cipher.ProcessBytes(_validationData, 0, _validationData.Length, encryptedValidationData, 0); //encrypt data
                // DoFinal appends the authentication tag after the ciphertext bytes written by
                // ProcessBytes.
                _cipher.DoFinal(encryptedValidationData, length);                                                         // to finish
                encryptionSettings.SetValidationData(validationNonce, encryptedValidationData);
            }
            return encryptionSettings;
        }

        private byte[] GetSiteIdDigest(byte[] siteId)
        {
            byte[] siteIdDigest;
            // The digest covers the first 32 bytes of the id, so the id must hold at least that
            // many; a null or empty id throws SecurityException.
            if (siteId != null && siteId.Length != 0)
            {
                using (var sha = SHA256.Create())
                {
                    siteIdDigest = sha.ComputeHash(siteId, 0, 32);
                }
                if (siteIdDigest.Length != 32)
                {
                    throw new SecurityException("Failed to generate site id hash, invalid hash length");
                }
            }
            else
            {
                throw new SecurityException("Failed to generate site id hash, invalid site id");
            }
            return siteIdDigest;
        }

        private byte[] GenerateNonce()
        {
            byte[] nonce = new byte[16];
            RandomGenerator.Fill(nonce);
            return nonce;
        }

        private void Verify(EncryptionSettings encryptionSettings, SecurityInfo securityInfo)
        {
            try
            {
                // SiteCompatibility only compares digests and involves no cipher.
                if (encryptionSettings.EncryptionMode == EncryptionMode.SiteCompatibility)
                {
                    var siteIdDigest = encryptionSettings.SiteIdDigest;
                    if (!GetSiteIdDigest(securityInfo.SiteId).SequenceEqual(siteIdDigest))
                    {
                        throw new SecurityException("Stream encryption validation failed, data mismatch");
                    }
                }
                else
                {
                    // Working on a copy leaves the stored validation data untouched.
                    var encryptedValidationData = new byte[encryptionSettings.ValidationData.Length];
                    Buffer.BlockCopy(encryptionSettings.ValidationData, 0, encryptedValidationData, 0, encryptedValidationData.Length);

                    var parameters = new AeadParameters(new KeyParameter(encryptionSettings.Key), 96, encryptionSettings.ValidationNonce);
                    // Decrypting 16 bytes with a 96-bit tag gives an output size of 4, matching
                    // the length of the expected validation bytes.
                    _cipher.Init(false, parameters);

                    // decryption
                    var plainBytes = new byte[_cipher.GetOutputSize(encryptedValidationData.Length)];
                    var length = _cipher.ProcessBytes(encryptedValidationData, 0, encryptedValidationData.Length, plainBytes, 0); //decrypt

                    // DoFinal checks the tag, so a wrong key makes it throw here rather than reach
                    // the comparison; the catch below turns that into a SecurityException.
                    _cipher.DoFinal(plainBytes, length);
                    if (!plainBytes.SequenceEqual(_validationData))
                    {
                        throw new SecurityException("Stream encryption validation failed, data mismatch");
                    }
                }
            }
            catch (Exception innerException) when (!(innerException is SecurityException))
            {
                throw new SecurityException("Error occurred while verifying the stream encryption", innerException);
            }
        }
    }
}
