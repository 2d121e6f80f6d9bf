/*
 * Checks how AttachmentHelper reports a cache copy that is refused access. Size and extension
 * validation are made to pass, and the file manager's CopyToCacheAsync always throws an
 * ApiException wrapping UnauthorizedAccessException. The result of ValidateAndCopyStreams must
 * then carry exactly one attachment error, of the cache-unauthorised kind.
 */
using System;
using System.IO;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Core;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Models;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    /// <summary>066 AttachmentHelper: an attachment the cache cannot take is reported by why its copy failed.</summary>
    public class AttachmentCopyTests
    {
        [Fact]
        public async System.Threading.Tasks.Task A_copy_to_the_cache_refused_access_by_the_file_worker_is_reported_as_the_caches_unauthorised_access()
        {
            var validator = new Mock<IFileValidator>();
            long size;
            // ValidateSize has an out parameter, so the setup needs a local to pass by out; any
            // stream is reported as a valid size.
            validator.Setup(v => v.ValidateSize(It.IsAny<Stream>(), out size)).Returns(true);
            validator.Setup(v => v.ValidateExtension(It.IsAny<string>())).Returns(true);
            // A maximum of 10 keeps the single attachment within the accepted file count.
            var settings = Mock.Of<IFileValidatorSettings>(s => s.MaximumAcceptedFileCount == 10);
            // What 018's file worker throws when it cannot write the cache's copy.
            var files = new Mock<IFileManager>();
            files.Setup(f => f.CopyToCacheAsync(It.IsAny<Stream>(), It.IsAny<string>(), It.IsAny<IProgress<int>>()))
                .ThrowsAsync(new ApiException(ErrorCode.ERROR_FILEWORKER_FILEREADWRITE_PROBLEM, "Unable to write local file", new UnauthorizedAccessException()));
            var helper = new AttachmentHelper(validator.Object, settings, files.Object, Mock.Of<IFileAccessor>(), Mock.Of<IFileUtilitiesWrapper>(),
                Mock.Of<IDirectoryWrapper>(), Mock.Of<ILoggerService>(), Mock.Of<TalraLio.Module.Tasks.IModelConverter>());

            var result = await helper.ValidateAndCopyStreams(new[] { new StreamAttachment("Notes", ".txt", new MemoryStream(new byte[1])) }, 0, null);

            // Assert.Single fails on zero or several errors and otherwise returns the one error so
            // its code can be compared.
            Assert.Equal(AttachmentErrorCode.CacheUnauthorizedAccess, Assert.Single(result.AttachmentErrors).AttachmentErrorCode);
        }
    }
}
