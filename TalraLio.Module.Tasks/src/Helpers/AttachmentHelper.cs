/*
 * Builds attachment objects from local file paths, URLs and named streams, sorts batches of them
 * into accepted and rejected sets, and turns that outcome into a GetAttachmentsResult. Every batch
 * shares one file-count limit taken from the validator settings. Files and streams that pass every
 * check are copied into a cache one at a time, and the cache path then replaces the item's
 * FilePath. Links and URLs are only checked, never copied. A caller creates attachments, passes
 * them with the number of attachments already present to the matching Validate method, then hands
 * the result to the matching Convert overload. Copy and save exceptions are turned into
 * AttachmentErrorCode values by reading their HResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments.Adapters;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Configuration;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using Attachment = TalraLio.Module.Tasks.Models.Attachment;

namespace TalraLio.Module.Tasks.Helpers
{
    internal class AttachmentHelper : IAttachmentHelper
    {
        /// <summary>
        /// Only these two schemes count as a URL. StartsWith here is case-sensitive, so an
        /// upper-case scheme does not match and the path is treated as having no scheme.
        /// </summary>
        private static readonly List<string> ValidUrlAttachmentPrefixes = new List<string>
        {
            "https://",
            "http://"
        };

        private static readonly string DefaultUrlScheme = ValidUrlAttachmentPrefixes[0];

        private readonly IFileValidator _fileValidator;
        private readonly IFileValidatorSettings _fileValidatorSettings;
        private readonly IFileManager _fileManager;
        private readonly IFileAccessor _fileAccessor;
        private readonly IDirectoryWrapper _directoryWrapper;
        private readonly ILoggerService _loggerService;
        private readonly IModelConverter _modelConverter;
        private readonly IFileUtilitiesWrapper _fileUtilities;
        private const string UrlShorcutExtension = ".url";
        /// <summary>
        /// HResult values compared against exception HResults in the error-code mapping methods
        /// below.
        /// </summary>
        private const int UnspecifiedErrorHResult = -2147467259;
        private const int AccessDeniedHResult = -2147024891;
        private const int IoErrorHResult = -2146232800;
        /// <summary>
        /// Compared with ApiException.ErrorCode in GetAttachmentErrorCode. Only that value lets the
        /// inner exception refine the code.
        /// </summary>
        private const int FileSaveErrorCode = 820;

        /// <summary>
        /// The constructor rejects only a null fileAccessor or directoryWrapper. The other
        /// dependencies are stored as given.
        /// </summary>
        public AttachmentHelper(IFileValidator fileValidator, IFileValidatorSettings fileValidatorSettings, IFileManager fileManager, IFileAccessor fileAccessor, IFileUtilitiesWrapper fileUtilities, IDirectoryWrapper directoryWrapper, ILoggerService loggerService, IModelConverter modelConverter)
        {
            _fileValidator = fileValidator;
            _fileValidatorSettings = fileValidatorSettings;
            _fileManager = fileManager;
            _fileUtilities = fileUtilities;
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            _directoryWrapper = directoryWrapper ?? throw new ArgumentNullException(nameof(directoryWrapper));
            _loggerService = loggerService;
            _modelConverter = modelConverter;
        }

        public IFileAttachmentHost CreateFileAttachment(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            return new FileAttachmentHost
            {
                FileGuid = Guid.NewGuid(),
                FilePath = filePath,
                FileName = _fileAccessor.GetFileName(filePath),
                Extension = _fileAccessor.GetExtension(filePath)
            };
        }

        public ILinkedAttachmentView CreateUrlAttachment(string urlPath, string urlName = null)
        {
            if (urlPath == null)
            {
                throw new ArgumentNullException(nameof(urlPath));
            }

            var urlPathToUse =  HasValidUrlPrefix(urlPath) ? urlPath : DefaultUrlScheme + urlPath;
            return new LinkedAttachment
            {
                FileGuid = Guid.NewGuid(),
                FilePath = urlPathToUse,
                FileName = urlName ?? urlPathToUse,
                Extension = UrlShorcutExtension
            };
        }

        public StreamAttachment[] CreateStreamAttachments(IEnumerable<FileStreamInfo> fileStreamInfos)
        {
            if (fileStreamInfos == null)
            {
                throw new ArgumentNullException(nameof(fileStreamInfos));
            }

            // Each stream gets its extension from its file name. The array is built at once, so a
            // null file name or extension throws from the StreamAttachment constructor here rather
            // than later.
            return fileStreamInfos.Select(x => new StreamAttachment(x.FileName, _fileAccessor.GetExtension(x.FileName), x.Stream)).ToArray();
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides the single error code for a
        /// file. currentFileCount is a local copy that grows only when a file is accepted. With a
        /// maximum of 10, a count of 9 and three good files, the first is copied and the other two
        /// get TooManyFiles. If the first had failed instead, the second would take the free slot.
        /// </summary>
        public async Task<AttachmentValidationResult<IFileAttachmentHost>> ValidateAndCopyFiles(IEnumerable<IFileAttachmentHost> files, int currentFileCount, IProgress<int> copyProgress)
        {
            var validFiles = new List<IFileAttachmentHost>();
            var invalidFiles = new List<(IFileAttachmentHost Attachment, AttachmentErrorCode AttachmentErrorCode)>();
            foreach (var file in files)
            {
                if (currentFileCount >= _fileValidatorSettings.MaximumAcceptedFileCount)
                {
                    invalidFiles.Add((file, AttachmentErrorCode.TooManyFiles));
                }
                else if (!_fileAccessor.Exists(file.FilePath) && !_directoryWrapper.Exists(file.FilePath))
                {
                    // A path counts as present if it is either a file or a directory. This lets a
                    // directory reach the next check and get DirectoryIsNotAllowed rather than
                    // FileDoesNotExist.
                    invalidFiles.Add((file, AttachmentErrorCode.FileDoesNotExist));
                }
                else if (_fileManager.IsDirectory(file.FilePath))
                {
                    invalidFiles.Add((file, AttachmentErrorCode.DirectoryIsNotAllowed));
                }
                else if (!_fileValidator.ValidateSize(file))
                {
                    invalidFiles.Add((file, AttachmentErrorCode.SizeIsTooLarge));
                }
                else if (!_fileValidator.ValidateExtension(file.Extension))
                {
                    invalidFiles.Add((file, AttachmentErrorCode.UnsupportedExtension));
                }
                else if (!_fileValidator.ValidateAccessibility(file.FilePath))
                {
                    invalidFiles.Add((file, AttachmentErrorCode.Inaccessible));
                }
                else
                {
                    try
                    {
                        // Copies are awaited one after another and share the same progress
                        // reporter. On success the caller's object now points at the cache copy,
                        // not the original path.
                        file.FilePath = await _fileManager.CopyToCacheAsync(file.FilePath, copyProgress);
                    }
                    catch (Exception ex)
                    {
                        _loggerService.Error(ex);
                        // The failure is logged and classified. Continue skips the accept step, so
                        // the count is not increased.
                        invalidFiles.Add((file, GetAttachmentErrorCode(ex)));
                        continue;
                    }

                    validFiles.Add(file);
                    currentFileCount++;
                }
            }

            return new AttachmentValidationResult<IFileAttachmentHost>(validFiles.ToArray(), invalidFiles.ToArray());
        }

        /// <summary>
        /// Follows the same pattern as ValidateAndCopyFiles, but streams have no path to check for
        /// existence, type or access. Only the count limit, size and extension are checked before
        /// the stream is copied to the cache under its file name.
        /// </summary>
        public async Task<AttachmentValidationResult<StreamAttachment>> ValidateAndCopyStreams(IEnumerable<StreamAttachment> attachmentStreams, int currentFileCount, IProgress<int> copyProgress)
        {
            var validFiles = new List<StreamAttachment>();
            var invalidFiles = new List<(StreamAttachment Attachment, AttachmentErrorCode AttachmentErrorCode)>();
            foreach (var attachmentStream in attachmentStreams)
            {
                if (currentFileCount >= _fileValidatorSettings.MaximumAcceptedFileCount)
                {
                    invalidFiles.Add((attachmentStream, AttachmentErrorCode.TooManyFiles));
                }
                else if (!_fileValidator.ValidateSize(attachmentStream.Stream, out var size))
                {
                    // Size is recorded only for streams rejected as too large, so the error can
                    // show it. Accepted streams leave Size null.
                    attachmentStream.Size = size;
                    invalidFiles.Add((attachmentStream, AttachmentErrorCode.SizeIsTooLarge));
                }
                else if (!_fileValidator.ValidateExtension(attachmentStream.Extension))
                {
                    invalidFiles.Add((attachmentStream, AttachmentErrorCode.UnsupportedExtension));
                }
                else
                {
                    try
                    {
                        attachmentStream.FilePath = await _fileManager.CopyToCacheAsync(attachmentStream.Stream, attachmentStream.FileName, copyProgress);
                    }
                    catch (Exception ex)
                    {
                        _loggerService.Error(ex);
                        invalidFiles.Add((attachmentStream, GetAttachmentErrorCode(ex)));
                        continue;
                    }

                    validFiles.Add(attachmentStream);
                    currentFileCount++;
                }
            }

            return new AttachmentValidationResult<StreamAttachment>(validFiles.ToArray(), invalidFiles.ToArray());
        }

        /// <summary>
        /// Link checks have no size or copy step. A link is accepted after the count limit,
        /// extension and access checks pass, and each accepted link raises the local count.
        /// </summary>
        public AttachmentValidationResult<ILinkedAttachmentView> ValidateLinks(IEnumerable<ILinkedAttachmentView> links, int currentFileCount)
        {
            var validLinks = new List<ILinkedAttachmentView>();
            var invalidLinks = new List<(ILinkedAttachmentView Attachment, AttachmentErrorCode AttachmentErrorCode)>();
            foreach (var link in links)
            {
                if (currentFileCount >= _fileValidatorSettings.MaximumAcceptedFileCount)
                {
                    invalidLinks.Add((link, AttachmentErrorCode.TooManyFiles));
                }
                else if (!_fileValidator.ValidateExtension(link.Extension))
                {
                    invalidLinks.Add((link, AttachmentErrorCode.UnsupportedExtension));
                }
                else if (!_fileValidator.ValidateAccessibility(link.FilePath))
                {
                    invalidLinks.Add((link, AttachmentErrorCode.Inaccessible));
                }
                else
                {
                    validLinks.Add(link);
                    currentFileCount++;
                }
            }

            return new AttachmentValidationResult<ILinkedAttachmentView>(validLinks.ToArray(), invalidLinks.ToArray());
        }

        /// <summary>
        /// Unlike ValidateLinks, URLs get no access check, so only the count limit and the
        /// extension can reject one. Those made by CreateUrlAttachment carry the
        /// UrlShorcutExtension.
        /// </summary>
        public AttachmentValidationResult<ILinkedAttachmentView> ValidateUrls(IEnumerable<ILinkedAttachmentView> urls, int currentFileCount)
        {
            var validUrls = new List<ILinkedAttachmentView>();
            var invalidUrls = new List<(ILinkedAttachmentView Url, AttachmentErrorCode AttachmentErrorCode)>();
            foreach (var url in urls)
            {
                if (currentFileCount >= _fileValidatorSettings.MaximumAcceptedFileCount)
                {
                    invalidUrls.Add((url, AttachmentErrorCode.TooManyFiles));
                }
                else if (!_fileValidator.ValidateExtension(url.Extension))
                {
                    invalidUrls.Add((url, AttachmentErrorCode.UnsupportedExtension));
                }
                else
                {
                    validUrls.Add(url);
                    currentFileCount++;
                }
            }

            return new AttachmentValidationResult<ILinkedAttachmentView>(validUrls.ToArray(), invalidUrls.ToArray());
        }

        /// <summary>
        /// Accepted items go through the model converter with the add-in and user ids. Each
        /// rejected item becomes an AttachmentError holding only its file name and code. The two
        /// other overloads do the same for streams and links.
        /// </summary>
        public GetAttachmentsResult Convert(AttachmentValidationResult<IFileAttachmentHost> result, Guid addInId, Guid userId)
        {
            var attachments = result.Attachments.Select(x => _modelConverter.Convert(x, addInId, userId)).ToArray();
            var errors = result.AttachmentErrors.Select(x =>
            {
                var (file, errorCode) = x;
                return new AttachmentError
                {
                    FileName = file.FileName,
                    ErrorCode = errorCode
                };
            }).ToArray();

            return new GetAttachmentsResult
            {
                Attachments = attachments,
                Errors = errors
            };
        }

        public GetAttachmentsResult Convert(AttachmentValidationResult<StreamAttachment> result, Guid addInId, Guid userId)
        {
            var attachments = result.Attachments.Select(x => _modelConverter.Convert(x, addInId, userId)).ToArray();
            var errors = result.AttachmentErrors.Select(x =>
            {
                var (file, errorCode) = x;
                return new AttachmentError
                {
                    FileName = file.FileName,
                    ErrorCode = errorCode
                };
            }).ToArray();

            return new GetAttachmentsResult
            {
                Attachments = attachments,
                Errors = errors
            };
        }

        public GetAttachmentsResult Convert(AttachmentValidationResult<ILinkedAttachmentView> result, Guid addInId, Guid userId)
        {
            var attachments = result.Attachments.Select(x => _modelConverter.Convert(x, addInId, userId)).ToArray();
            var errors = result.AttachmentErrors.Select(x =>
            {
                var (file, errorCode) = x;
                return new AttachmentError
                {
                    FileName = file.FileName,
                    ErrorCode = errorCode
                };
            }).ToArray();

            return new GetAttachmentsResult
            {
                Attachments = attachments,
                Errors = errors
            };
        }

        /// <summary>
        /// Unlike GetAttachmentErrorCode, this follows the whole inner-exception chain and reads
        /// the HResult of the last one. UnspecifiedErrorHResult maps to Offline, and any HResult
        /// not listed gives CopyToPathFailure.
        /// </summary>
        public AttachmentErrorCode GetSavingAttachmentErrorCode(Exception ex)
        {
            var innerException = GetInnermostException(ex);

            switch (innerException.HResult)
            {
                case UnspecifiedErrorHResult:
                    return AttachmentErrorCode.Offline;
                case AccessDeniedHResult:
                    return AttachmentErrorCode.PathUnauthorizedAccess;
                case IoErrorHResult:
                    return AttachmentErrorCode.InsufficientDiskSpace;
                default:
                    return AttachmentErrorCode.CopyToPathFailure;
            }
        }

        /// <summary>
        /// True only for a link whose path starts with an http or https scheme. A link with any
        /// other kind of path gives false.
        /// </summary>
        public bool IsUrlAttachment(Attachment attachmenmt)
        {
            return attachmenmt.IsLink && HasValidUrlPrefix(attachmenmt.Path);
        }

        private bool HasValidUrlPrefix(string urlPath)
        {
            return ValidUrlAttachmentPrefixes.Any(pfx => urlPath.StartsWith(pfx));
        }

        public string SuggestShortcutName(string urlPath)
        {
            var coreUrlWithoutScheme = ValidUrlAttachmentPrefixes.FirstOrDefault(pfx => urlPath.StartsWith(pfx));
            string urlWithoutScheme = coreUrlWithoutScheme != null 
                ? Uri.UnescapeDataString(urlPath.Substring(coreUrlWithoutScheme.Length))
                : urlPath;

            return _fileUtilities.ReplaceIllegalFileNameCharacters(urlWithoutScheme) + UrlShorcutExtension;
        }

        /// <summary>
        /// The default is CopyToCacheFailure. It is refined only when the exception is an
        /// ApiException with FileSaveErrorCode and a direct inner exception whose HResult is
        /// AccessDeniedHResult or IoErrorHResult. Deeper inner exceptions are not examined.
        /// </summary>
        private AttachmentErrorCode GetAttachmentErrorCode(Exception ex)
        {
            var errorCode = AttachmentErrorCode.CopyToCacheFailure;
            if (ex is ApiException apiException && (int)apiException.ErrorCode == FileSaveErrorCode && ex.InnerException != null)
            {
                switch (ex.InnerException.HResult)
                {
                    case AccessDeniedHResult:
                        errorCode = AttachmentErrorCode.CacheUnauthorizedAccess;
                        break;
                    case IoErrorHResult:
                        errorCode = AttachmentErrorCode.InsufficientDiskSpace;
                        break;
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Walks InnerException links to the end of the chain. An exception with no inner exception
        /// is returned as it is.
        /// </summary>
        private Exception GetInnermostException(Exception ex)
        {
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            return ex;
        }
    }
}
