namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface IVoiceTaskPasswordHelper
    {
        /// <summary>
        /// Applies the provided password to the file - making it "password protected"
        /// </summary>
        void PasswordProtectFile(string filePath, string password, byte[] siteId, int encryptionMode);
    }
}
