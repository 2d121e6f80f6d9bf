namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// The IRecorder abstracts the workhorse interface that controls audio and underlying implementation library.
    /// We use the word Audio and Recorder interchangeably. Whilst IAudioManager provides us with some default recorders
    /// for different Use Cases, it is assumed that the underlying unmanaged library will be utilied by either Clinical documents(AudioWindow.xaml)
    /// or by Status control ribbon at the bottom of all main Clinical Controls.
    /// </summary>
    public interface IRecorder
    {
        /// <summary>
        /// Initialise is expected before ConfigureSecurity and Create.
        /// </summary>
        void Initialise();

        bool ConfigureSecurity();

        /// <summary>
        /// readOnly chooses a read-only recording. newTask shows whether filePath is a new file.
        /// </summary>
        IRecording Create(string filePath, bool newTask, bool readOnly);
    }
}
