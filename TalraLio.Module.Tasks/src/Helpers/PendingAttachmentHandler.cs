/*
 * Collects dropped attachments (file paths, file streams and URL drops) until Handle turns them
 * into attachments through the task window view model. Add calls only append. Get lists the
 * pending names without consuming them. Handle snapshots and empties the three lists, queues one
 * processor per non-empty group, drains the queue, and merges every processor's attachments and
 * errors into one result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.ViewModel;

namespace TalraLio.Module.Tasks.Helpers
{
    internal class PendingAttachmentHandler : IPendingAttachmentHandler
    {
        /// <summary>
        /// Pending items stay here across calls until Handle or Clear empties them, and duplicates
        /// are kept.
        /// </summary>
        private readonly List<string> _pendingFilePaths = new List<string>();
        private readonly List<FileStreamInfo> _pendingFileStreams = new List<FileStreamInfo>();
        private readonly List<UrlDropDetails> _pendingUrls = new List<UrlDropDetails>();
        /// <summary>
        /// The queue is filled and drained within Handle. A processor is dequeued before it runs,
        /// so if it throws, later entries stay queued and run on the next Handle.
        /// </summary>
        private readonly Queue<AttachmentProcessor> _attachmentStrategyQueue = new Queue<AttachmentProcessor>();

        public void Add(IEnumerable<string> filePaths)
        {
            _pendingFilePaths.AddRange(filePaths);
        }

        public void Add(IEnumerable<FileStreamInfo> streams)
        {
            _pendingFileStreams.AddRange(streams);
        }
        
        public void Add(IEnumerable<UrlDropDetails> urlDrops)
        {
            _pendingUrls.AddRange(urlDrops);
        }

        public void Clear()
        {
            _pendingUrls.Clear();
            _pendingFilePaths.Clear();
            _pendingFileStreams.Clear();
        }

        public string[] Get()
        {
            // Names come out URLs first, then paths, then stream file names, and with nothing
            // pending the result is an empty array.
            return new string[] {}
                .Concat(_pendingUrls.Select(x => x.Name))
                .Concat(_pendingFilePaths)
                .Concat(_pendingFileStreams.Select(x => x.FileName))
                .ToArray();
        }
        
        public GetAttachmentsResult Handle(ITaskWindowViewModel viewModel, Guid taskId, Guid addInId, int currentFileCount)
        {
            // Each list is copied to an array before clearing, so the queued closures keep their
            // items even though the fields are emptied.
            var filePaths = _pendingFilePaths.ToArray();
            _pendingFilePaths.Clear();

            var fileStreams = _pendingFileStreams.ToArray();
            _pendingFileStreams.Clear();

            var urlPaths = _pendingUrls.ToArray();
            _pendingUrls.Clear();

            // Groups run in the order URLs, paths, streams, and each gets the same
            // currentFileCount. The URL call takes no taskId.
            if (urlPaths.Length > 0)
            {
                _attachmentStrategyQueue.Enqueue(() => viewModel.HandleDroppedAttachments(urlPaths, addInId, currentFileCount));
            }
            
            if (filePaths.Length > 0)
            {
                _attachmentStrategyQueue.Enqueue(() => viewModel.HandleDroppedAttachments(filePaths, taskId, addInId, currentFileCount));
            }
            
            if (fileStreams.Length > 0)
            {
                _attachmentStrategyQueue.Enqueue(() => viewModel.HandleDroppedAttachments(fileStreams, taskId, addInId, currentFileCount));
            }

            return ProcessAttaching();
        }

        private GetAttachmentsResult ProcessAttaching()
        {
            var results = HandleQueue();
            return new GetAttachmentsResult
            {
                Attachments = results.SelectMany(x => x.Attachments).ToArray(),
                Errors = results.SelectMany(x => x.Errors).ToArray()
            };
        }

        private List<GetAttachmentsResult> HandleQueue()
        {
            var results = new List<GetAttachmentsResult>();
            while (_attachmentStrategyQueue.Count > 0)
            {
                var result = _attachmentStrategyQueue.Dequeue()();
                results.Add(result);
            }

            return results;
        }

        private delegate GetAttachmentsResult AttachmentProcessor();
    }
}
