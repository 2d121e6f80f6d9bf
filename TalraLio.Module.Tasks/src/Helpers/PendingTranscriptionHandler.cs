/*
 * Holds one transcription string until a task can take it. Set and Clear change the text and its
 * flag together. Handle turns the text into a file through ITranscriptionHelper and adds it to the
 * task's Files. Handle does not reset the pending state, so Clear is a separate call.
 */
using TalraLio.Module.Tasks.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Legacy code.")]
    internal class PendingTranscriptionHandler : IPendingTranscriptionHandler
    {
        /// <summary>
        /// The flag is kept apart from the text so that Set with null or an empty string still
        /// counts as pending.
        /// </summary>
        private bool _hasPendingTranscription;
        private string _pendingTranscription = string.Empty;
        private readonly ITranscriptionHelper _transcriptionHelper;

        public PendingTranscriptionHandler(ITranscriptionHelper transcriptionHelper)
        {
            if (transcriptionHelper == null)
            {
                throw new ArgumentNullException(nameof(transcriptionHelper));
            }

            _transcriptionHelper = transcriptionHelper;
        }

        public void Set(string transcription)
        {
            _pendingTranscription = transcription;
            _hasPendingTranscription = true;
        }

        public void Clear()
        {
            _pendingTranscription = string.Empty;
            _hasPendingTranscription = false;
        }

        public string Get()
        {
            return _pendingTranscription;
        }

        public bool HasPendingTranscription()
        {
            return _hasPendingTranscription;
        }

        public async Task Handle(TalraLio.Client.API.Model.Task task)
        {
            if (!_hasPendingTranscription)
            {
                return;
            }

            // A task whose Id is Guid.Empty gets no file, and the transcription stays pending.
            if (task.Id != Guid.Empty)
            {
                // Any exception from file creation propagates to the caller, and nothing is added
                // to the task.
                var transcriptionFile = await _transcriptionHelper.CreateTranscriptionFile(_pendingTranscription);
                // If the transcription file was created then add it to the task.
                if (transcriptionFile != null)
                {
                    task.Files.Add(transcriptionFile);
                }
            }
        }
    }
}
