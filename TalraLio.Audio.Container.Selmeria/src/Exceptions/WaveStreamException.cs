using System;

namespace TalraLio.Audio.Container.Selmeria.Exceptions
{
    /// <summary>
    /// A Selmeria container whose content cannot be read or written as a wave stream.
    /// </summary>
    [Serializable]
    public class WaveStreamException : Exception
    {
        public WaveStreamException(string message) : base(message) { }

        public WaveStreamException(string message, Exception innerException) : base(message, innerException) { }
    }
}
