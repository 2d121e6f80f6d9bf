/*
 * Round-trips ImanageDialogResultInfo through a file with Serializer and Deserializer. It also
 * checks that Deserializer refuses a type declared in this test assembly. Each test instance uses
 * its own Guid-named file in the temp folder, and Dispose removes it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Utility;
using Xunit;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// The result file the iManage UI program writes (008 App.OnStartup, Serializer) and the add-in reads
    /// back after the program exits (046 ImanageBrowser, Deserializer).
    /// </summary>
    public class ImanageResultFileTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "dialog-result-" + Guid.NewGuid().ToString("N") + ".bin");

        [Fact]
        public void The_add_in_reads_back_the_files_the_UI_program_selected()
        {
            var written = new ImanageDialogResultInfo
            {
                Result = ImanageDialogResult.FilesSelected,
                SelectedFiles = new[] { new ImanageFileInfo("Report.docx", "/tmp/Report.docx") },
                TooLargeToBeDownloadedFiles = new[] { "Big.pdf" }
            };

            new Serializer().Serialize(written, _path);
            var read = new Deserializer().Deserialize<ImanageDialogResultInfo>(_path);

            Assert.Equal(ImanageDialogResult.FilesSelected, read.Result);
            var file = Assert.Single(read.SelectedFiles);
            Assert.Equal("Report.docx", file.FileName);
            Assert.Equal("/tmp/Report.docx", file.FilePath);
            Assert.Equal(".docx", file.Extension);
            Assert.Equal(new[] { "Big.pdf" }, read.TooLargeToBeDownloadedFiles);
            // ErrorMessage was never set, yet it reads back as an empty string, not null.
            Assert.Equal(string.Empty, read.ErrorMessage);
        }

        [Fact]
        public void A_result_file_holding_a_type_from_another_assembly_is_refused()
        {
            // ForeignResult is Serializable and derives from ImanageSerializable, so writing it
            // succeeds and only the read is refused.
            new Serializer().Serialize(new ForeignResult { Payload = "x" }, _path);

            Assert.Throws<SerializationException>(() => new Deserializer().Deserialize<ForeignResult>(_path));
        }

        [Serializable]
        public sealed class ForeignResult : ImanageSerializable
        {
            public string Payload { get; set; }
        }

        public void Dispose()
        {
            // File.Delete does nothing when the file is absent, so Dispose also works for a test
            // that never wrote the file.
            File.Delete(_path);
        }
    }
}
