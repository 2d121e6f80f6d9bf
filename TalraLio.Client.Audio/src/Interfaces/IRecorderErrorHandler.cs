using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Handles errors reported by the recorder.
    /// </summary>
    public interface IRecorderErrorHandler : IBHErrorHandler, IRecorderErrorHandlerActivator
    {
        /// <summary>
        /// Combines COM error handling with activation control.
        /// </summary>
        void Subscribe();

        void Unsubscribe();

        void ClearUnknownErrors();
    }
}
