namespace TalraLio.Audio.Container.Selmeria.Models
{
    /// <summary>
    /// What a container is opened or created with: the encryption mode and the 32-byte site id
    /// the AES key is derived from.
    /// </summary>
    public class SecurityInfo
    {
        public SecurityInfo()
        {
        }

        public SecurityInfo(EncryptionMode encryptionMode, byte[] siteId)
        {
            EncryptionMode = encryptionMode;
            SiteId = siteId;
        }

        public EncryptionMode EncryptionMode { get; set; }

        public byte[] SiteId { get; set; }
    }
}
