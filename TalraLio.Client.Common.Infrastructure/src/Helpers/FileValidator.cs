/*
 * Checks files a user is attaching, either paths on disk or named in-memory streams from an
 * Outlook drop, against a server-supplied list of allowed extensions, a byte size limit from
 * settings and, for disk files, whether they can be opened for reading. Each ValidateFiles
 * overload runs the checks, publishes at most one warning notification describing what was
 * rejected, then removes rejected entries from the caller's collection and returns it. The allowed
 * extension list is fetched once per instance and cached, and every extension check blocks until
 * that load has finished.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.Properties;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class FileValidator : IFileValidator
    {
        private readonly IAllowedFileTypeService _allowedFileTypeService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IFileInfoWrapper _fileInfoWrapper;
        private readonly IFileAccessor _fileAccessor;
        private readonly IClientApplication _clientApplication;
        private readonly IFileValidatorSettings _fileValidatorSettings;
        /// <summary>
        /// Null until the first successful load; after that it holds lower-case extensions without
        /// a leading dot and is never refreshed.
        /// </summary>
        private string[] _allowedFileTypes;
        /// <summary>
        /// Used only in message text; the size checks themselves compare raw bytes against the
        /// setting.
        /// </summary>
        private readonly long _maxAcceptedFileSizeMb;

        /// <summary>
        /// Single-slot gate so that concurrent first callers trigger only one request to the
        /// allowed file type service.
        /// </summary>
        private readonly SemaphoreSlim _loadSemaphore = new SemaphoreSlim(1, 1);

        public FileValidator(IEventAggregator eventAggregator, ISession session,
            IFileInfoWrapper fileInfoWrapper, IFileAccessor fileAccessor, IClientApplication clientApplication, IFileValidatorSettings fileValidatorSettings)
        {
            // The service is taken from the session once, at construction, and reused for the life
            // of this validator.
            _allowedFileTypeService = session.GetService<IAllowedFileTypeService>();
            _eventAggregator = eventAggregator;
            _fileInfoWrapper = fileInfoWrapper;
            _fileAccessor = fileAccessor;
            _clientApplication = clientApplication;
            _fileValidatorSettings = fileValidatorSettings;
            _maxAcceptedFileSizeMb = ByteToMegabyte(_fileValidatorSettings.MaximumAcceptedFileSize);
        }

        public async Task<string[]> GetAllowedFileExtensionsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Fast path without the semaphore once the list is cached.
            if (_allowedFileTypes != null)
            {
                return _allowedFileTypes;
            }

            await _loadSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                // Checked again inside the gate because another caller may have finished loading
                // while this one waited.
                if (_allowedFileTypes == null)
                {
                    var fileExtensions = await _allowedFileTypeService.GetAllowedFileTypesAsync(cancellationToken)
                        .ConfigureAwait(false);

                    // Normalizes each entry the same way incoming extensions are normalized, so
                    // ".PDF" from the service and "pdf" from a caller both become "pdf".
                    _allowedFileTypes = fileExtensions.Select(FileExtensionNormalize).ToArray();
                }
            }
            finally
            {
                // Released in finally so a failed or cancelled load leaves the gate open and the
                // list still null, letting a later call retry.
                _loadSemaphore.Release();
            }

            return _allowedFileTypes;
        }

        public bool ValidateSize(IAttachmentView attachment)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException(nameof(attachment));
            }
            var fileSize = _fileInfoWrapper.GetFileLength(attachment.FilePath);
            // Side effect: the measured length is stored on the attachment, so every attachment
            // that passes through ValidateFiles ends up with FileSize set.
            attachment.FileSize = fileSize;

            // Inclusive limit: a file exactly MaximumAcceptedFileSize bytes long passes.
            return fileSize <= _fileValidatorSettings.MaximumAcceptedFileSize;
        }

        public bool ValidateSize(Stream stream, out long streamSize)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            streamSize = stream.Length;
            return stream.Length <= _fileValidatorSettings.MaximumAcceptedFileSize;
        }

        public bool ValidateExtension(string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }

            extension = FileExtensionNormalize(extension);
            // Blocks the calling thread until the extension list is available; the first call
            // performs the service request. Comparison is an exact match after normalization, so
            // ".Docx" matches "docx".
            return GetAllowedFileExtensionsAsync().ConfigureAwait(false).GetAwaiter().GetResult().Contains(extension);
        }

        public bool ValidateAccessibility(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            try
            {
                // The stream is opened and disposed at once; only whether opening succeeds
                // matters.
                using (_fileAccessor.OpenRead(filePath))
                    return true;
            }
            catch
            {
                // Any exception from opening, whatever its type, counts as inaccessible.
                return false;
            }
        }

        /// <summary>
        /// Works on the caller's list in place and returns that same list.
        /// </summary>
        public List<IAttachmentView> ValidateFiles(List<IAttachmentView> files, bool attachedFiles = true)
        {
            // Missing paths and directories are dropped silently: they get no notification and are
            // not counted in files.Count used by the messages.
            files.RemoveAll(file => !_fileAccessor.Exists(file.FilePath) || _fileInfoWrapper.FilePathIsADirectory(file.FilePath));
            // A file can land in more than one of these three arrays, for example both too large
            // and of a disallowed type.
            var invalidFileTypes = files.Where(x => !ValidateExtension(_fileAccessor.GetExtension(x.FilePath))).ToArray();
            var largeFiles = files.Where(x => !ValidateSize(x)).ToArray();
            var inaccessibleFiles = files.Where(x => !ValidateAccessibility(x.FilePath)).ToArray();

            //publish combined error notification
            if ((largeFiles.Any() ? 1 : 0) + (invalidFileTypes.Any() ? 1 : 0) + (inaccessibleFiles.Any() ? 1 : 0) > 1)
            {
                var content = CreateCombinedMessage(invalidFileTypes.Select(x => x.FilePath).ToArray(),
                    largeFiles.Select(x => x.FilePath).ToArray(), inaccessibleFiles.Select(x => x.FilePath).ToArray(), files.Count);

                // Reached when two or three categories are non-empty, for example one disallowed
                // type and one oversized file; this branch runs even when attachedFiles is false.
                PublishErrorMessage(Properties.Resources.FileSizeTypeCombinedTitle, content);
            }
            //publish file types not allowed error notification
            else if (invalidFileTypes.Any())
            {
                var errorMessage = invalidFileTypes.Length > 1 ? Resources.FileTypesNotAllowed : Resources.FileTypeNotAllowed;
                var content = CreateSingleErrorMessage(invalidFileTypes.Select(x => Path.GetFileName(x.FilePath)).ToList(), errorMessage, files.Count);

                PublishErrorMessage(Properties.Resources.UnallowedFileTypesNotificationTitle, content);
            }
            //publish file too large error notification
            else if (largeFiles.Any() && attachedFiles)
            {
                // With attachedFiles false this branch is skipped, so oversized files alone raise
                // no warning and, further down, are kept.
                var errorMessage = largeFiles.Length > 1 ? string.Format(Properties.Resources.FileSizesTooLarge, _maxAcceptedFileSizeMb + "MB") : string.Format(Properties.Resources.FileSizeTooLarge, _maxAcceptedFileSizeMb + "MB");
                var content = CreateSingleErrorMessage(largeFiles.Select(x => x.FilePath).ToList(), errorMessage, files.Count);

                PublishErrorMessage(Properties.Resources.FileSizeTooLargeNotificationTitle, content);
            }
            //publish file are inaccessible error notification
            else if (inaccessibleFiles.Any())
            {
                var errorMessage = inaccessibleFiles.Length > 1 ? Properties.Resources.FileTypesInaccessible : Properties.Resources.FileTypeInaccessible;
                var content = CreateSingleErrorMessage(inaccessibleFiles.Select(x => Path.GetFileName(x.FilePath)).ToList(), errorMessage, files.Count);

                PublishErrorMessage(Properties.Resources.FileInaccessibleTitle, content);
            }

            // The arrays hold the same object references as the list, so matching here is by
            // identity.
            files.RemoveAll(x => invalidFileTypes.Any(y => y == x));
            if (attachedFiles)
            {
                // Oversized files are removed only for attached files; otherwise they stay in the
                // returned list.
                files.RemoveAll(x => largeFiles.Any(y => y == x));
            }
            files.RemoveAll(x => inaccessibleFiles.Any(y => y == x));

            return files;
        }

        /// <summary>
        /// FileNames and FileContents are parallel lists paired by index, and both are changed in
        /// place. There is no existence or accessibility check because the contents are already in
        /// memory.
        /// </summary>
        public IOutlookDropArgs ValidateFiles(IOutlookDropArgs outlookDropArgs, bool attachedFiles = true)
        {
            var files = outlookDropArgs.FileNames;
            var fileStreams = outlookDropArgs.FileContents;

            var invalidFileTypes = files.Where(x => !ValidateExtension(_fileAccessor.GetExtension(x))).ToArray();
            // Returns file names, not streams, so the combined message and RemoveUnwanted can work
            // with names alone.
            var largeFiles = GetInvalidLargeStreams(fileStreams, files);

            //publish combined error notification
            if (invalidFileTypes.Any() && largeFiles.Any())
            {
                // Only type and size are checked here, so an empty array fills the inaccessible
                // slot of the combined message.
                var content = CreateCombinedMessage(invalidFileTypes, largeFiles, new string[] { }, files.Count);

                PublishErrorMessage(Properties.Resources.FileSizeTypeCombinedTitle, content);
            }
            //publish file types not allowed error notification
            else if (invalidFileTypes.Any())
            {
                var errorMessage = invalidFileTypes.Length > 1 ? Properties.Resources.FileTypesNotAllowed : Properties.Resources.FileTypeNotAllowed;
                var content = CreateSingleErrorMessage(invalidFileTypes.Select(Path.GetFileName).ToList(), errorMessage, files.Count);

                PublishErrorMessage(Properties.Resources.UnallowedFileTypesNotificationTitle, content);
            }
            //publish file too large notification
            else if (largeFiles.Any() && attachedFiles)
            {
                var errorMessage = largeFiles.Length > 1 ? string.Format(Properties.Resources.FileSizesTooLarge, _maxAcceptedFileSizeMb + "MB") : string.Format(Properties.Resources.FileSizeTooLarge, _maxAcceptedFileSizeMb + "MB");
                var content = CreateSingleErrorMessage(largeFiles.Select(x => x).ToList(), errorMessage, files.Count);

                PublishErrorMessage(Properties.Resources.FileSizeTooLargeNotificationTitle, content);
            }

            // Removal is by name, so every entry sharing a rejected name is removed, together with
            // its stream.
            RemoveUnwanted(outlookDropArgs, invalidFileTypes);

            if (attachedFiles)
            {
                RemoveUnwanted(outlookDropArgs, largeFiles);
            }

            return outlookDropArgs;
        }

        /// <summary>
        /// Takes a byte count and divides with integer division:
        /// 26,214,400 bytes gives 25 and 1,048,575 gives 0.
        /// </summary>
        public long ByteToMegabyte(long bytes)
        {
            return bytes / 1024 / 1024;
        }

        private string FileExtensionNormalize(string ext)
        {
            return ext.TrimStart('.').ToLower();
        }

        private void RemoveUnwanted(IOutlookDropArgs outlookDropArgs, IEnumerable<string> unwanted)
        {
            if (!unwanted.Any())
            {
                return;
            }

            // Walking backward keeps the indices of entries not yet visited stable while entries
            // are removed.
            for (var i = outlookDropArgs.FileNames.Count - 1; i >= 0; i--) //looping idea from https://stackoverflow.com/questions/29723713/how-to-delete-items-from-list-while-iterating
            {
                if (unwanted.Contains(outlookDropArgs.FileNames[i]))
                {
                    // The name and the stream at the same index are removed together so the two
                    // lists stay aligned; the removed stream is disposed here.
                    outlookDropArgs.FileNames.RemoveAt(i);
                    outlookDropArgs.FileContents[i].Flush();
                    outlookDropArgs.FileContents[i].Close();
                    outlookDropArgs.FileContents[i].Dispose();
                    outlookDropArgs.FileContents.RemoveAt(i);
                }
            }
        }
        
        /// <summary>
        /// Pairs stream i with name i, so the names list needs at least as many entries as there
        /// are streams.
        /// </summary>
        private string[] GetInvalidLargeStreams(List<MemoryStream> fileStreams, List<string> files)
        {
            var largeStreams = new List<string>();
            for (var i = 0; i < fileStreams.Count; i++)
            {
                long length;
                if (!ValidateSize(fileStreams[i], out length))
                {
                    largeStreams.Add(files[i]);
                }
            }

            return largeStreams.ToArray();
        }

        private string CreateCombinedMessage(string[] invalidFiles, string[] largeFiles, string[] inaccessibleFiles, int totalFiles)
        {
            var stringBuilder = new StringBuilder();

            //combine invalid file types (x) and large file sizes (y) file counts 
            var fileTypesSizes = invalidFiles.Union(largeFiles).Union(inaccessibleFiles).Count();

            // Union removes duplicate paths, so a file both too large and of a disallowed type
            // counts once: invalid {a, b}, large {b}, total 5 gives 2 rejected and 3 remaining.
            stringBuilder.Append(string.Format(Properties.Resources.FileSizeTypeCombined, fileTypesSizes, totalFiles - fileTypesSizes));
            stringBuilder.NewLines(2);

            var filesWritten = 0;
            if (largeFiles.Any())
            {
                // Sections appear in a fixed order: size, then type, then accessibility.
                stringBuilder.Append(largeFiles.Length > 1 ? string.Format(Properties.Resources.FileSizesTooLarge, _maxAcceptedFileSizeMb + "MB") : string.Format(Properties.Resources.FileSizeTooLarge, _maxAcceptedFileSizeMb + "MB"));
                stringBuilder.NewLines(2);

                foreach (var file in largeFiles)
                {
                    // Each section lists at most two names; with 5 large files, 2 names are
                    // written and FileTypeAndMore gets 3.
                    if (filesWritten == 2)
                    {
                        stringBuilder.Append(
                            string.Format(Properties.Resources.FileTypeAndMore, (largeFiles.Length - 2)));
                        stringBuilder.NewLines(1);
                        break;
                    }

                    stringBuilder.Append(Path.GetFileName(file));
                    stringBuilder.NewLines(1);
                    filesWritten++;
                }
            }

            if (invalidFiles.Any())
            {
                // The extra line break separates this section from one written before it.
                stringBuilder.NewLines(1);
                stringBuilder.Append(invalidFiles.Length > 1
                    ? Properties.Resources.FileTypesNotAllowed
                    : Properties.Resources.FileTypeNotAllowed);
                stringBuilder.NewLines(2);

                filesWritten = 0;
                foreach (var file in invalidFiles)
                {
                    if (filesWritten == 2)
                    {
                        stringBuilder.Append(
                            string.Format(Properties.Resources.FileTypeAndMore, (invalidFiles.Length - 2)));
                        stringBuilder.NewLines(1);
                        break;
                    }

                    stringBuilder.Append(Path.GetFileName(file));
                    stringBuilder.NewLines(1);
                    filesWritten++;
                }
            }
            if (inaccessibleFiles.Any())
            {
                stringBuilder.NewLines(1);
                stringBuilder.Append(inaccessibleFiles.Length > 1
                    ? Properties.Resources.FileTypesInaccessible
                    : Properties.Resources.FileTypeInaccessible);
                stringBuilder.NewLines(2);

                filesWritten = 0;
                foreach (var file in inaccessibleFiles)
                {
                    if (filesWritten == 2)
                    {
                        stringBuilder.Append(
                            string.Format(Properties.Resources.FileTypeAndMore, (inaccessibleFiles.Length - 2)));
                        stringBuilder.NewLines(1);
                        break;
                    }

                    stringBuilder.Append(Path.GetFileName(file));
                    stringBuilder.NewLines(1);
                    filesWritten++;
                }
            }

            return stringBuilder.ToString();
        }
        
        private string CreateSingleErrorMessage(List<string> listOfDeniedFiles, string errorMessage, int totalFiles)
        {
            var stringBuilder = new StringBuilder();

            // Opens with the number accepted: 6 total with 2 denied gives 4.
            stringBuilder.Append(string.Format(Properties.Resources.TriedToAttachInvalidFiles, totalFiles - listOfDeniedFiles.Count));
            stringBuilder.NewLines(2);
            stringBuilder.Append(errorMessage);
            stringBuilder.NewLines(1);

            // Up to 10 names are listed in full; with 13, the first 10 are written and
            // FileTypeAndMore receives 3.
            if (listOfDeniedFiles.Count < 11)
            {
                foreach (var file in listOfDeniedFiles)
                {
                    stringBuilder.NewLines(1);
                    // Each name is preceded by a line break, so the list begins on its own line
                    // below the error message.
                    stringBuilder.Append(Path.GetFileName(file));
                }
            }
            else
            {
                for (var i = 0; i < 10; i++)
                {
                    stringBuilder.NewLines(1);
                    stringBuilder.Append(Path.GetFileName(listOfDeniedFiles[i]));
                }

                stringBuilder.NewLines(1);
                stringBuilder.Append(string.Format(Properties.Resources.FileTypeAndMore, (listOfDeniedFiles.Count - 10)));
            }

            return stringBuilder.ToString();
        }

        private void PublishErrorMessage(string caption, string content)
        {
            // The window title depends on which client application is running; the caption carries
            // the specific error.
            var title = _clientApplication.Application == TalraLioApplication.Recorder
                ? Resources.RecorderWindowTitle
                : Resources.TalraLioNowTitle;

            var n = new DetailedNotification
            {
                Caption = caption,
                Content = content,
                MessageType = MessageType.Warning,
                Title = title
            };

            // Goes out as a warning to whatever subscribes to
            // FileValidatorNotificationRequestEvent.
            _eventAggregator.GetEvent<FileValidatorNotificationRequestEvent>().Publish(n);
        }
    }
}
