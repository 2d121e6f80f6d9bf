/*
 * Holds the outcome of one validation batch: the accepted items, and the rejected items each
 * paired with the error code that rejected it. Neither array may be null, but either may be empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers
{
    [ExcludeFromCodeCoverage]
    internal class AttachmentValidationResult<T>
    {
        public AttachmentValidationResult(T[] attachments, (T Attachment, AttachmentErrorCode AttachmentErrorCode)[] attachmentErrors)
        {
            Attachments = attachments ?? throw new ArgumentNullException(nameof(attachments));
            AttachmentErrors = attachmentErrors ?? throw new ArgumentNullException(nameof(attachmentErrors));
        }

        public T[] Attachments { get; }

        public (T Attachment, AttachmentErrorCode AttachmentErrorCode)[] AttachmentErrors { get; }
    }
}
