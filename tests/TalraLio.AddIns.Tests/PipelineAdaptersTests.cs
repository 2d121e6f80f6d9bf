using System;
using System.IO;
using TalraLio.Client.AddIns.Attachments.AddInAdapter;
using TalraLio.Client.AddIns.Attachments.HostAdapter;
using TalraLio.Client.AddIns.Attachments.HostView;
using TalraLio.Client.AddIns.AttachmentsAddIn;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The attachment pipeline's two adapters joined as System.AddIn's activation joins them (add-in view ->
    /// 067 add-in side adapter -> contract -> 044 host side adapter -> 033 host view), without the discovery
    /// and the separate AppDomain, which only .NET Framework provides.
    /// </summary>
    public class PipelineAdaptersTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "pipeline-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void Files_the_add_in_adds_reach_the_host_as_views_that_write_through()
        {
            Directory.CreateDirectory(_folder);
            var path = Path.Combine(_folder, "minutes.txt");
            File.WriteAllText(path, "minutes");
            var addIn = new AttachmentsAddIn(new AttachmentManager(new OneFileDialogFactory(path)));
            IAttachmentAddInHostView host = new AttachmentAddInContractToViewAdapter(new AttachmentAddInViewToContractAdapter(addIn));

            var view = Assert.Single(host.AddFiles(Guid.NewGuid()));
            view.FileName = "renamed.txt";

            Assert.Equal(TalraLio.Client.API.Constants.FileSources.DefaultFileSourceId, host.Id);
            Assert.Equal(path, view.FilePath);
            Assert.Equal(".txt", view.Extension);
            Assert.Null(view.FileSize);
            Assert.Equal("renamed.txt", view.FileName);
            // the add-in answers null; the add-in side adapter hands the host an empty array instead
            Assert.Empty(host.AddNrlLinks(Guid.NewGuid()));
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        private sealed class OneFileDialogFactory : IOpenFileDialogFactory, IOpenFileDialog
        {
            public OneFileDialogFactory(string path)
            {
                FileNames = new[] { path };
            }

            public string Filter { get; set; }

            public bool Multiselect { get; set; }

            public string Title { get; set; }

            public string FileName => FileNames[0];

            public string[] FileNames { get; }

            public bool? ShowDialog() => true;

            public IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null) => this;
        }
    }
}
