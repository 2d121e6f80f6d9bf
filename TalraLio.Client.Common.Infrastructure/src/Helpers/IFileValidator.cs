/*
 * Declares the checks run on files before they are attached: allowed extensions, size,
 * accessibility, and validation of whole attachment or Outlook drop sets.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Checks files against the allowed size, extensions and accessibility.
    /// </summary>
    public interface IFileValidator
    {
        /// <summary>
        /// The allowed extensions come back asynchronously; the token defaults to none.
        /// </summary>
        Task<string[]> GetAllowedFileExtensionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        bool ValidateSize(IAttachmentView attachment);

        /// <summary>
        /// Also hands back the stream's size through streamSize.
        /// </summary>
        bool ValidateSize(Stream stream, out long streamSize);

        bool ValidateExtension(string extension);

        bool ValidateAccessibility(string filePath);

        /// <summary>
        /// attachedFiles defaults to true; callers pass false to mark the other case.
        /// </summary>
        List<IAttachmentView> ValidateFiles(List<IAttachmentView> files, bool attachedFiles = true);

        IOutlookDropArgs ValidateFiles(IOutlookDropArgs outlookDropArgs, bool attachedFiles = true);

        /// <summary>
        /// Converts a byte count to megabytes, as a long.
        /// </summary>
        long ByteToMegabyte(long bytes);
    }
}
