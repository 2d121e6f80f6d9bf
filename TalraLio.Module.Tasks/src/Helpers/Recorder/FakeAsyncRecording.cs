/*
 * Declares a disposable, mostly asynchronous recording contract with playback, positioning,
 * recording, record-mode, event-access and password members. A factory opens a recording from a
 * voice file path with new-draft and read-only flags.
 */
using System.Threading.Tasks;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.States;
using System;

namespace TalraLio.Module.Tasks.Helpers.Recorder
{
    public interface IAsyncRecording
        : System.IDisposable
    {
        Task Stop();

        Task Play();

        IRecordingEvents GetEvents();

        Task SetPosition(int position);

        Task Rewind();

        Task FastForward();

        Task Record();

        void SetRecordMode(RecordMode recordMode);

        Task<bool> SetPasswordProtected(bool isSecuring);

        bool ValidatePassword(string password);
    }

    public interface IAsyncRecordingFactory
    {
        Task<IAsyncRecording> Create(string voiceFilePath, bool isNewDraft, bool isReadonly);
    }
}
