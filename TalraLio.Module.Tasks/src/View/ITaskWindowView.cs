/*
 * Task window contract. It opens the window to create a task of a given type, to edit a task
 * (optionally splitting it) or to preview one, and can restore and activate it. It takes pending
 * attachments, a transcription or ambient audio to import, has a settable Visibility, and raises
 * Closed.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TalraLio.Module.Tasks.View
{
    internal interface ITaskWindowView
    {
        Visibility Visibility { get; set; }
        void ShowCreate(TaskType taskType);
        void ShowEdit(Task task, bool splitTask = false);
        void Preview(Task task);
        void RestoreAndActivate();
        void AddPendingAttachments(IEnumerable<UrlDropDetails> urls);
        void AddPendingAttachments(IEnumerable<string> filePaths);
        void AddPendingAttachments(IEnumerable<FileStreamInfo> streams);
        void AddPendingTranscription(string transcription);
        event EventHandler Closed;
        void ImportHealthcareAmbientAudio(string audioFilePath);
    }
}
