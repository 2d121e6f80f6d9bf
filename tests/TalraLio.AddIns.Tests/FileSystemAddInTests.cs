/*
 * Tests the attachments add-in's AddFiles and AddLinks calls, with the open-file dialog replaced
 * by a factory that answers OK or cancel with paths the test chooses. The add-in is built as
 * AttachmentsAddIn over AttachmentManager over that factory, so every call goes through the
 * manager to the dialog. Each test makes its files in a temporary folder that the constructor
 * creates and Dispose deletes with its contents. xUnit builds a new instance for each test, so no
 * two tests share a folder.
 */
using System;
using System.IO;
using System.Linq;
using TalraLio.Client.AddIns.AttachmentsAddIn;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The file-system attachments add-in (022) as its default constructor joins it (AttachmentsAddIn over an
    /// AttachmentManager over an open-file dialog factory), with the dialog answering with files the test creates.
    /// Its attachment types are System.AddIn contracts: stubs/SystemAddIn lets them load under Mono.
    /// </summary>
    public class FileSystemAddInTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form (32 hex digits, no hyphens) keeps the folder name unique across
        /// test instances and runs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "addin-" + Guid.NewGuid().ToString("N"));

        public FileSystemAddInTests()
        {
            Directory.CreateDirectory(_folder);
        }

        [Fact]
        public void AddFiles_returns_an_attachment_for_each_file_picked()
        {
            var letter = CreateFile("letter.docx");
            var scan = CreateFile("scan.pdf");
            var addIn = new AttachmentsAddIn(new AttachmentManager(new PickingDialogFactory(true, letter, scan)));

            var attachments = addIn.AddFiles(Guid.NewGuid());

            // Order matters here: the attachments come back in the order the dialog listed the
            // paths, letter then scan.
            Assert.Equal(new[] { "letter.docx", "scan.pdf" }, attachments.Select(a => a.FileName));
            Assert.Equal(new[] { letter, scan }, attachments.Select(a => a.FilePath));
            Assert.Equal(new[] { ".docx", ".pdf" }, attachments.Select(a => a.Extension));
            // Two files give two distinct FileGuid values, so each attachment gets its own id.
            Assert.Equal(2, attachments.Select(a => a.FileGuid).Distinct().Count());
        }

        [Fact]
        public void AddLinks_links_to_the_picked_files_where_they_are()
        {
            var letter = CreateFile("letter.docx");
            var addIn = new AttachmentsAddIn(new AttachmentManager(new PickingDialogFactory(true, letter)));

            // Assert.Single fails unless exactly one link comes back, and then returns that link.
            var link = Assert.Single(addIn.AddLinks(Guid.NewGuid()));

            Assert.Equal("letter.docx", link.FileName);
            Assert.Equal(letter, link.FilePath);
        }

        [Fact]
        public void A_cancelled_dialog_adds_nothing()
        {
            var addIn = new AttachmentsAddIn(new AttachmentManager(new PickingDialogFactory(false, CreateFile("letter.docx"))));

            // A cancelled dialog yields null from both calls, not an empty list.
            Assert.Null(addIn.AddFiles(Guid.NewGuid()));
            Assert.Null(addIn.AddLinks(Guid.NewGuid()));
        }

        private string CreateFile(string name)
        {
            var path = Path.Combine(_folder, name);
            // Writes the file's own name as its content, so each file exists and is not empty.
            File.WriteAllText(path, name);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>The user's answer to the open-file dialog: OK with these files, or cancel.</summary>
        private sealed class PickingDialogFactory : IOpenFileDialogFactory
        {
            private readonly bool _ok;
            private readonly string[] _files;

            public PickingDialogFactory(bool ok, params string[] files)
            {
                _ok = ok;
                _files = files;
            }

            /// <summary>
            /// Ignores the parameters and returns a new dialog with the same answer each time.
            /// </summary>
            public IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null)
            {
                return new PickingDialog(_ok, _files);
            }
        }

        private sealed class PickingDialog : IOpenFileDialog
        {
            private readonly bool _ok;

            public PickingDialog(bool ok, string[] files)
            {
                _ok = ok;
                FileNames = files;
            }

            public string Filter { get; set; }

            public bool Multiselect { get; set; }

            public string Title { get; set; }

            /// <summary>
            /// Gives the empty string when no files were given, so it never indexes an empty array.
            /// </summary>
            public string FileName => FileNames.Length > 0 ? FileNames[0] : string.Empty;

            public string[] FileNames { get; }

            public bool? ShowDialog()
            {
                // true means OK and false means cancelled; this dialog never answers null.
                return _ok;
            }
        }
    }
}
