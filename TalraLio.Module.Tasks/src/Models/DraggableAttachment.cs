/*
 * Supplies the bytes of a task attachment when it is dragged elsewhere. For the two attachment
 * file types, GetAttachmentBytes first downloads the file if it is missing and waits for the
 * download to finish. It then announces the new local path through an AttachmentDownloadedEvent
 * and reads the file. Nrl files are read straight from FilePath, and any read failure becomes
 * null. Every other file type yields null.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;
    using System.Threading.Tasks;
    using Client.Common.Infrastructure;
    using Client.Common.Infrastructure.Attachments.ViewModel;
    using NetCommon;
    using Events;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Client.API.Common.Wrappers;

    public class DraggableAttachment : IDraggableAttachment
    {
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileManager _fileManager;
        private readonly IProgress<int> _progressReport;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// All four dependencies are required, so a null one fails at construction rather than
        /// during a later drag.
        /// </summary>
        public DraggableAttachment(IFileAccessor fileAccessor, IFileManager fileManager, IProgress<int> progressReport, IEventAggregator eventAggregator)
        {
            this._fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            this._fileManager = fileManager ?? throw new ArgumentNullException(nameof(fileManager));
            this._progressReport = progressReport ?? throw new ArgumentNullException(nameof(progressReport));
            this._eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
        }

        public Guid Id { get; set; }

        public string FileName { get; set; }

        public short FileVersion { get; set; }

        /// <summary>
        /// Nullable; a null FileType matches none of the checks in GetAttachmentBytes, which then
        /// returns null.
        /// </summary>
        public int? FileType { get; set; }

        public string FilePath { get; set; }
        public bool IsSelected { get; set; }
        public IAttachmentContainer Container { get; }
        

        public bool ConfirmCopy()
        {
            // if you drag an attachment from my task to another task do you really want to copy it?
            return true;
        }

        public byte[] GetAttachmentBytes()
        {
            // Covers plain attachments and add-in attachments, both of which are stored files that
            // may not be on disk yet.
            if (this.FileType == (int)FileTypes.AttachmentAttachment || this.FileType == (int)FileTypes.AttachmentAddInAttachment)
            {
                var file = this.FilePath;
                if (!this._fileAccessor.Exists(file))
                {
                    // Task.Run moves the async download onto the thread pool, and reading Result
                    // blocks until it finishes, so this synchronous method can return the
                    // downloaded bytes. Download progress goes to the injected progress reporter.
                    // A failed download surfaces here as an AggregateException.
                    var downloadAttachmentTask = System.Threading.Tasks.Task.Run(() => this._fileManager.DownloadFileAsync(this.Id, this.FileVersion, this._progressReport, false));
                    file = downloadAttachmentTask.Result;
                    // Tells subscribers which local path now holds this attachment id. It is only
                    // published when a download took place.
                    this._eventAggregator.GetEvent<AttachmentDownloadedEvent>().Publish(new AttachmentDownloadedEventArgs { AttachmentId = this.Id, FilePath = file });
                }

                using (var reader = this._fileManager.OpenRead(file))
                {
                    return reader.ReadAllBytes();
                }
            }

            // Nrl files are never downloaded. If the file is missing or cannot be read, the
            // exception is swallowed and null is returned.
            if (this.FileType == (int)FileTypes.Nrl)
            {
                try
                {
                    using (var reader = this._fileManager.OpenRead(this.FilePath))
                    {
                        return reader.ReadAllBytes();
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            // Any other file type, or a null FileType, has no bytes to give.
            return null;
        }

        public bool IsValid => throw new NotSupportedException();

        public void SetSingleAttachment()
        {
            throw new NotSupportedException();
        }
    }
}
