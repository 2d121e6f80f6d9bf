/*
 * One-method contract creating a task from a file and dictation details.
 */
using System;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IImportManagerTaskCreator
    {
        void CreateTask(string selmeriaFileName, int dictationLength, bool confidential, Guid? onBehalfOf);
    }
}
