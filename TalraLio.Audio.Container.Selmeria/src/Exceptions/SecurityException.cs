using System;

namespace TalraLio.Audio.Container.Selmeria.Exceptions
{
    /// <summary>
    /// The container's security data does not match the security info given (wrong site id or
    /// mode, damaged security data). It derives from System.Security.SecurityException, which is
    /// what the file converter lets through to its callers.
    /// </summary>
    [Serializable]
    public class SecurityException : System.Security.SecurityException
    {
        public SecurityException(string message) : base(message) { }

        public SecurityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
