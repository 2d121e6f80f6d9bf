namespace TalraLio.Client.Common.Infrastructure.Attachments.Models
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using TalraLio.Client.Common.Infrastructure.Attachments.ViewModel;

    /// <summary>
    /// Drag data for files whose contents are produced only when they are dropped (066
    /// DragDropAttachmentHelper). Each FileDescriptor streams its contents on demand; at drop time
    /// the files are written to a fresh temporary folder and handed to the drop target as a file
    /// drop list.
    /// </summary>
    public class VirtualFileDataObject
    {
        private readonly List<FileDescriptor> _files = new List<FileDescriptor>();

        /// <summary>
        /// True once the drag was confirmed; descriptors stream their contents only then.
        /// </summary>
        public bool HasDragActionConfirmed { get; private set; }

        public IReadOnlyList<FileDescriptor> Files => _files;

        public void ConfirmDrag()
        {
            HasDragActionConfirmed = true;
        }

        public void SetData(IEnumerable<FileDescriptor> fileDescriptors)
        {
            _files.Clear();
            _files.AddRange(fileDescriptors ?? Enumerable.Empty<FileDescriptor>());
        }

        /// <summary>
        /// Writes every file into a new folder under the temp path (BeforeStreaming, then
        /// StreamContents into the file) and returns their paths. A file whose streaming throws is
        /// left out.
        /// </summary>
        public IList<string> WriteFiles(string folder)
        {
            Directory.CreateDirectory(folder);
            var paths = new List<string>();
            foreach (var file in _files)
            {
                var path = Path.Combine(folder, Path.GetFileName(file.Name ?? Guid.NewGuid().ToString()));
                try
                {
                    file.BeforeStreaming?.Invoke();
                    using (var stream = File.Create(path))
                    {
                        file.StreamContents?.Invoke(stream);
                    }
                    paths.Add(path);
                }
                catch (Exception)
                {
                    if (File.Exists(path))
                        File.Delete(path);
                }
            }
            return paths;
        }

        /// <summary>
        /// Starts a drag of the data's files from dragSource (the application's main window when
        /// null).
        /// </summary>
        public static DragDropEffects DoDragDrop(DependencyObject dragSource, VirtualFileDataObject dataObject, DragDropEffects allowedEffects)
        {
            var source = dragSource ?? Application.Current?.MainWindow;
            if (source == null || dataObject == null)
                return DragDropEffects.None;

            var paths = dataObject.WriteFiles(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            if (paths.Count == 0)
                return DragDropEffects.None;

            var data = new DataObject(DataFormats.FileDrop, paths.ToArray());
            return DragDrop.DoDragDrop(source, data, allowedEffects);
        }

        /// <summary>
        /// One file of the drag: its name and how its contents are written.
        /// </summary>
        public class FileDescriptor
        {
            public string Name { get; set; }

            public long? Length { get; set; }

            public DateTime? ChangeTimeUtc { get; set; }

            public Action BeforeStreaming { get; set; }

            public Action<Stream> StreamContents { get; set; }

            public IDraggableAttachment Attachment { get; set; }
        }
    }
}
