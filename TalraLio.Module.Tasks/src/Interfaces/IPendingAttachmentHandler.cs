/*
 * Queues attachments given as file paths, streams or dropped URLs. Handle then processes them
 * against a task window view model, using a task id, an add-in id and the task's current file
 * count.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.ViewModel;
using System;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Interfaces
{
    public interface IPendingAttachmentHandler
    {
        void Add(IEnumerable<string> filePaths);
        void Add(IEnumerable<FileStreamInfo> streams);
        void Add(IEnumerable<UrlDropDetails> urls);
        void Clear();
        string[] Get();
        GetAttachmentsResult Handle(ITaskWindowViewModel viewModel, Guid taskId, Guid addInId, int currentFileCount);
    }
}
