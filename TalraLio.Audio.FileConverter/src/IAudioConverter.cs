using System;

namespace TalraLio.Audio.FileConverter
{
    /// <summary>
    /// A converter that turns a whole source file (DSS/DS2, AIFF, CAF) into a WAV file beside it
    /// and returns that file's path.
    /// </summary>
    public interface IAudioConverter : IDisposable
    {
        string ConvertFile(string inputFile);

        string ConvertFile(string inputFile, string password);
    }
}
