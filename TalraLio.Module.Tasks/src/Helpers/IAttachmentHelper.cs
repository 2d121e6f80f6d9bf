/*
 * Declares attachment handling for file hosts, linked views and streams. The signatures chain
 * together: create methods produce the item types that the validation methods take. File and
 * stream validation runs asynchronously with copy progress, while link and URL validation is
 * synchronous; each takes a current file count. Each validation result type has a matching Convert
 * overload that produces a GetAttachmentsResult for an add-in id and a user id. The remaining
 * members test whether an Attachment is a URL, suggest a shortcut name from a URL path, and map a
 * saving exception to an AttachmentErrorCode.
 */
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Module.Tasks.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers
{
    internal interface IAttachmentHelper
    {
        IFileAttachmentHost CreateFileAttachment(string filePath);

        ILinkedAttachmentView CreateUrlAttachment(string urlPath, string urlName);

        StreamAttachment[] CreateStreamAttachments(IEnumerable<FileStreamInfo> fileStreamInfos);

        Task<AttachmentValidationResult<IFileAttachmentHost>> ValidateAndCopyFiles(
            IEnumerable<IFileAttachmentHost> files,
            int currentFileCount,
            System.IProgress<int> copyProgress);

        Task<AttachmentValidationResult<StreamAttachment>> ValidateAndCopyStreams(
            IEnumerable<StreamAttachment> attachmentStreams,
            int currentFileCount,
            System.IProgress<int> copyProgress);

        AttachmentValidationResult<ILinkedAttachmentView> ValidateLinks(
            IEnumerable<ILinkedAttachmentView> links, 
            int currentFileCount);

        AttachmentValidationResult<ILinkedAttachmentView> ValidateUrls(
            IEnumerable<ILinkedAttachmentView> urls, 
            int currentFileCount);

        GetAttachmentsResult Convert(AttachmentValidationResult<IFileAttachmentHost> result, System.Guid addInId, System.Guid userId);

        GetAttachmentsResult Convert(AttachmentValidationResult<StreamAttachment> result, System.Guid addInId, System.Guid userId);

        GetAttachmentsResult Convert(AttachmentValidationResult<ILinkedAttachmentView> result, System.Guid addInId, System.Guid userId);

        bool IsUrlAttachment(Attachment file);

        string SuggestShortcutName(string urlPath);

        AttachmentErrorCode GetSavingAttachmentErrorCode(System.Exception ex);
    }
}
