/*
 * Contracts for driving a task's audio recorder. IRecorderHelper is disposable and exposes its
 * current RecorderState. It raises events for state, position, level meter, download progress,
 * length, timeline and record mode changes, while callers invoke transport, recording, password,
 * import, save and discard operations, most of them asynchronous. IVoiceFileLoader downloads a
 * task file, reports progress as an int and honours a cancellation token.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Module.Tasks.Helpers.Recorder.EventArgs;
using System;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Helpers.Recorder
{
    public interface IRecorderHelper : IDisposable
    {
        RecorderState State { get; }
        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler<int> PositionChanged;
        event EventHandler<double> AudioLevelMeterChanged;
        event EventHandler<int> DownloadProgress;
        event EventHandler<int> AudioLengthChanged;
        event EventHandler<AudioTimelineModel> TimelineChanged;
        event EventHandler<RecordMode> RecordModeChanged;

        Task Load(Guid taskId, bool isNewDraft, bool isReadonly);
        Task Play();
        Task Pause();
        Task Stop();
        Task SetPosition(int position);
        Task FastForward();
        Task Rewind();
        Task Record();
        void SetRecordMode(RecordMode recordMode);
        Task<bool> SetPasswordProtectedAsync(string password, bool isSecuring);
        string SelectFileForImport();
        void Save();
        void Discard();
        bool ValidatePassword(string password); 
        Task<Models.ImportAudioResult> ImportAudio(string filePath);
    }

    public interface IVoiceFileLoader
    {
        /// <summary>
        /// Progress arrives through the delegate as an int; the string result is available only
        /// when the returned task completes.
        /// </summary>
        Task<string> Download(TaskFile taskFile, Action<int> progressDelegate, System.Threading.CancellationToken cancellationToken);
    }
}
