namespace TalraLio.Audio.Container.Selmeria.Models
{
    /// <summary>
    /// The container's security data ("DataEx"): mode, the audio nonce, and either the site id
    /// digest (SiteCompatibility) or the encrypted validation marker with its nonce. The key is
    /// derived at open time and never stored.
    /// </summary>
    public class EncryptionSettings
    {
        public EncryptionSettings(EncryptionMode encryptionMode) : this(encryptionMode, null)
        {
        }

        public EncryptionSettings(EncryptionMode encryptionMode, byte[] nonce)
        {
            EncryptionMode = encryptionMode;
            Nonce = nonce;
        }

        public EncryptionMode EncryptionMode { get; }

        public byte[] Nonce { get; }

        public byte[] Key { get; private set; }

        public byte[] SiteIdDigest { get; private set; }

        public byte[] ValidationNonce { get; private set; }

        public byte[] ValidationData { get; private set; }

        public void SetKey(byte[] key)
        {
            Key = key;
        }

        public void SetSiteIdDigest(byte[] siteIdDigest)
        {
            SiteIdDigest = siteIdDigest;
        }

        public void SetValidationData(byte[] validationNonce, byte[] validationData)
        {
            ValidationNonce = validationNonce;
            ValidationData = validationData;
        }
    }
}
