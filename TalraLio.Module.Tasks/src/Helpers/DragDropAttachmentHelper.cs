/*
 * Builds a virtual-file drag-and-drop payload from task attachments. CreateVirtualFileDataObject
 * filters the attachments into file descriptors and loads them into the data object. Each
 * descriptor carries a StreamContents callback that writes the attachment's bytes only when the
 * drop target asks for them, and only if the drag was confirmed. Http and https links are first
 * turned into shortcut files in the temp folder. Every DraggableAttachment shares the same
 * progress instance, file accessor, file manager and event aggregator.
 */
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Attachments.Models;
using TalraLio.Module.Tasks.Models;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;

namespace TalraLio.Module.Tasks.Helpers
{
    [ExcludeFromCodeCoverage]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    internal class DragDropAttachmentHelper
        : IDragDropAttachmentHelper
    {
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileManager _fileManager;
        private readonly System.IProgress<int> _progressReport;
        private readonly IEventAggregator _eventAggregator;

        public DragDropAttachmentHelper(IFileAccessor fileAccessor, IFileManager fileManager, IEventAggregator eventAggregator)
        {
            _fileAccessor = fileAccessor;
            _fileManager = fileManager;
            _eventAggregator = eventAggregator;
            // One Progress instance is created here and passed to every DraggableAttachment this
            // helper builds.
            _progressReport = new System.Progress<int>();
        }

        public void DoDragDrop(DependencyObject dragSource, VirtualFileDataObject virtualFileDataObject, DragDropEffects allowedEffects)
        {
            VirtualFileDataObject.DoDragDrop(dragSource, virtualFileDataObject, allowedEffects);
        }

        public VirtualFileDataObject CreateVirtualFileDataObject(Attachment[] attachments)
        {
            var virtualFileDataObject = new VirtualFileDataObject();
            virtualFileDataObject.ConfirmDrag();

            var files = FilterValidAttachments(attachments, virtualFileDataObject);
            virtualFileDataObject.SetData(files);

            return virtualFileDataObject;
        }

        private List<VirtualFileDataObject.FileDescriptor> FilterValidAttachments(
            Attachment[] attachments,
            VirtualFileDataObject virtualFileDataObject)
        {
            var files = new List<VirtualFileDataObject.FileDescriptor>();
            // Attachments are changed in place: a web link gets a new Name that the caller's array
            // also sees.
            foreach (var attachment in attachments)
            {
                var attachmentPath = attachment.Path;
                // A web link is written as a shortcut file with a random name in the temp folder,
                // and its display name becomes "<host> - <n>.url". Ticks % 10000000 gives n in the
                // range 0 to 9999999; for host example.com this yields something like "example.com
                // - 4821937.url".
                if (attachment.IsLink && TryValidateUri(attachmentPath, out var uri))
                {
                    attachmentPath = _fileManager.CreateShortcutFile(Path.Combine(_fileAccessor.GetTempPath(), _fileAccessor.GetRandomFileName()), attachmentPath);
                    attachment.Name = string.Format("{0} - {1}.url", uri.Host, DateTime.Now.Ticks % 10000000);
                }

                // Non-link attachments are always kept. Links are kept only if the resulting path
                // exists: the new shortcut for web links, or the raw path for links that failed
                // validation.
                if (!attachment.IsLink || _fileAccessor.Exists(attachmentPath))
                {
                    var draggableAttachment = new DraggableAttachment(_fileAccessor, _fileManager, _progressReport, _eventAggregator)
                    {
                        Id = attachment.Id,
                        FileName = attachment.Name,
                        FileVersion = attachment.Version,
                        FileType = attachment.IsLink ? (int)FileType.Url : attachment.FileType == (int)FileType.Email ? (int)FileType.Email : (int)FileType.None,
                        FilePath = attachmentPath,
                        IsSelected = true
                    };

                    var fileDescriptor = CreateVirtualFile(virtualFileDataObject, draggableAttachment);

                    files.Add(fileDescriptor);
                }
            }

            return files;
        }

        private bool TryValidateUri(string filePath, out Uri uri)
        {
            uri = null;
            // Returns false for null or empty input, relative URIs and any scheme other than http
            // or https. For a scheme such as ftp, uri can be non-null even though the result is
            // false, so callers use uri only on true.
            return !string.IsNullOrEmpty(filePath) && Uri.TryCreate(filePath, UriKind.RelativeOrAbsolute, out uri)
                                                   && uri.IsAbsoluteUri
                                                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private VirtualFileDataObject.FileDescriptor CreateVirtualFile(
            VirtualFileDataObject virtualFileDataObject,
            DraggableAttachment attachment)
        {
            return new VirtualFileDataObject.FileDescriptor
            {
                Name = attachment.FileName,
                BeforeStreaming = null,
                StreamContents = stream =>
                {
                    // Runs when the drop target pulls the file. The whole attachment is read into
                    // memory and written at once; an unconfirmed drag throws, so no bytes are
                    // written.
                    if (virtualFileDataObject.HasDragActionConfirmed)
                    {
                        byte[] attachmentBytes = attachment.GetAttachmentBytes();
                        stream.Write(attachmentBytes, 0, attachmentBytes.Length);
                    }
                    else
                    {
                        throw new Exception();
                    }
                },
                Attachment = attachment
            };
        }
    }
}
