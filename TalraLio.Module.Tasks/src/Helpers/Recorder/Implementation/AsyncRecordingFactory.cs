/*
 * Creates AsyncRecording instances for voice files on the dispatcher, giving every recording it
 * makes the same state awaiter and the same dispatcher.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;

namespace TalraLio.Module.Tasks.Helpers.Recorder.Implementation
{
    internal sealed class AsyncRecordingFactory : IAsyncRecordingFactory
    {
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly IRecorder _recorder; 
        private readonly IRecordingStateAwaiter _recordingStateAwaiter;
        private readonly IRecorderPasswordStore _recorderPasswordStore;

        public AsyncRecordingFactory(IApplicationDispatcherWrapper voiceDispatcher, IRecorder recorder,
            IRecordingStateAwaiter recordingStateAwaiter, IRecorderPasswordStore recorderPasswordStore)
        {
            _applicationDispatcherWrapper = voiceDispatcher ?? throw new ArgumentNullException(nameof(voiceDispatcher));
            _recorder = recorder ?? throw new ArgumentNullException(nameof(recorder));
            _recordingStateAwaiter = recordingStateAwaiter ?? throw new ArgumentNullException(nameof(recordingStateAwaiter));
            _recorderPasswordStore = recorderPasswordStore ?? throw new ArgumentNullException(nameof(recorderPasswordStore));
        }

        public Task<IAsyncRecording> Create(string voiceFilePath, bool isNewDraft, bool isReadonly)
        {
            // Null, empty or whitespace paths throw here, synchronously, before any dispatcher
            // work is queued.
            if (string.IsNullOrWhiteSpace(voiceFilePath))
            {
                throw new ArgumentException("The path must be specified.", nameof(voiceFilePath));
            }

            // Registering the password store and creating the recorder's recording both happen
            // inside the dispatcher call, with Register running before Create on every call. The
            // returned task completes with the wrapper, and the same dispatcher is handed to it
            // for later password calls.
            return _applicationDispatcherWrapper.InvokeAsync<IAsyncRecording>(() =>
            {
                _recorderPasswordStore.Register();
                return new AsyncRecording(
                    _recorder.Create(voiceFilePath, isNewDraft, isReadonly),
                    _recordingStateAwaiter, _applicationDispatcherWrapper);
            });
        }
    }
}
