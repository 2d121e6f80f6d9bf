namespace TalraLio.Client.Audio.Wrappers
{
    /// <summary>
    /// A security interface for a particular recorder with a particular selected device (so dont store reference long term).
    /// </summary>
    public interface IBHSecurityWrapper
    {
        /// <summary>
        /// This is required whenever a new BHO is created. 
        /// </summary>
        void SetSecureSiteDetails(byte[] encryptionId, int encryptionMode);

        bool IsPasswordProtected();

        /// <summary>
        /// WARNING: Set it using whatever the BHO and underlying audio file/task is capable of.
        /// Call IsPasswordProtected to check the result.
        /// You will get an exception if the audio/file/task is incapable.
        /// </summary>
        bool SetPasswordProtected(bool isSecuring);

        bool CheckPassword(string password);
    }
}
