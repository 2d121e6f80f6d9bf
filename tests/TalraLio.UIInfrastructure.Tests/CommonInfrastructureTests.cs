/*
 * Checks four pieces of common infrastructure through Fakes: the FileManager's rename, its
 * transfer cancel, the credentials notification callback, and VirtualisingCollection before it has
 * loaded any page. The FileManager tests share a session built by NewFileManager.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Common.Infrastructure.Virtualisation;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using Xunit;

namespace TalraLio.UIInfrastructure.Tests
{
    /// <summary>
    /// 043 common infrastructure: the file manager's rename and transfer cancel, the credentials
    /// toast, and the virtualising list before its first page.
    /// </summary>
    public class CommonInfrastructureTests
    {
        /// <summary>
        /// The session returns a security-service fake for ISecurityService and the file-service
        /// fake for any other type. If no file-service fake is passed, a bare one is used.
        /// </summary>
        private static FileManager NewFileManager(Fake files, Fake fileService = null)
        {
            var security = new Fake().As<ISecurityService>();
            var service = (fileService ?? new Fake()).As<IFileService>();
            var session = new Fake()
                .On("GetService", i => i.GenericArguments[0] == typeof(ISecurityService) ? (object)security : service)
                .As<ISession>();
            return new FileManager(session, files.As<IFileAccessor>(), new CancellationTokenProvider(), new Fake().As<IFileUtilitiesWrapper>());
        }

        [Fact]
        public void FileManager_RenameToTheSameName_KeepsTheFile()
        {
            // Every path reports as existing, so the rename must notice the name is unchanged
            // rather than finding a free target.
            var files = new Fake().On("Exists", _ => true);
            var path = Path.Combine(Path.GetTempPath(), "Report.docx");

            // The same path comes back, and the accessor never sees a Delete call.
            Assert.Equal(path, NewFileManager(files).RenameFile(path, "Report.docx"));
            Assert.DoesNotContain("Delete", files.Calls);
        }

        [Fact]
        public async Task FileManager_CancelTransfer_CancelsTheRunningDownload_AfterAnEarlierOneEnded()
        {
            // Two completion sources let the test decide when each download ends.
            var first = new TaskCompletionSource<string>();
            var second = new TaskCompletionSource<string>();
            var tokens = new CancellationToken[2];
            var calls = 0;
            var fileService = new Fake().On("DownloadFileAsync", i =>
            {
                // The fifth argument is the CancellationToken. It is kept for each call so the
                // test can inspect it after cancelling.
                tokens[calls] = (CancellationToken)i.Arguments[4];
                // calls++ == 0 is true only for the first call. The first call gets first.Task and
                // the second gets second.Task.
                return calls++ == 0 ? first.Task : second.Task;
            });
            var manager = NewFileManager(new Fake(), fileService);

            var firstDownload = manager.DownloadFileAsync(Guid.NewGuid(), 1, null);
            var secondDownload = manager.DownloadFileAsync(Guid.NewGuid(), 1, null);
            first.SetResult("first");
            // The first download ends before the cancel, so CancelTransfer must still reach the
            // one still running.
            await firstDownload;
            manager.CancelTransfer();

            Assert.True(tokens[1].IsCancellationRequested);
            // Completing the second download lets the await finish rather than hang.
            second.SetResult("second");
            await secondDownload;
        }

        [Fact]
        public void CredentialsToast_PublishesItsOwnUser()
        {
            var aggregator = new EventAggregator();
            EnterCredentialsEventArgs published = null;
            // Passing true keeps the lambda subscriber strongly referenced, so it is not collected
            // before publishing.
            aggregator.GetEvent<EnterCredentialsEvent>().Subscribe(e => published = e, true);

            RequireCredentialsNotificationHelper.GetRequireCredentialsNotificationEventArgs(aggregator, "alice", false).Callback();
            RequireCredentialsNotificationHelper.GetRequireCredentialsNotificationEventArgs(aggregator, "bob", true).Callback();

            // Each callback publishes its own user name and flag, so the last publish belongs to
            // bob with an expired password.
            Assert.Equal("bob", published.UserName);
            Assert.True(published.PasswordExpired);
        }

        [Fact]
        public void VirtualisingCollection_ItemReadBeforeTheFirstPage_IsNull()
        {
            // The provider fake answers every call with defaults, and no page has been fetched
            // yet.
            var list = new VirtualisingCollection<object>(new Fake().As<IItemsProvider<object>>(), TaskScheduler.Default, new Fake().As<IApplicationDispatcherWrapper>());

            Assert.Null(list[0]);
        }
    }
}
