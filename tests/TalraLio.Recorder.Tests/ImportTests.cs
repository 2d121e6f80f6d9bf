/*
 * Checks that ImportFileHelper.ConvertToSelmeria turns a .wav file holding plain text into
 * M_UnsupportedImportFormat and leaves its Selmeria out value null. Every collaborator of the
 * helper is a mock except AudioConversionWorker, which is real. The worker shares the FakeSession
 * that serves the security, audio-settings, user and logger services, and takes a manager provider
 * from ExporterTests.
 */
using System.IO;
using Moq;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Helpers;
using ErrorCode = TalraLio.Core.ErrorCode;
using Xunit;
using IFileAccessor = TalraLio.Client.API.Common.Wrappers.IFileAccessor;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// Job 6: an audio file the user imports goes through the recorder's import helper to the conversion manager.
    /// </summary>
    public class ImportTests
    {
        [Fact]
        public void AFileTheConversionManagerDoesNotSupportIsReportedAsAnUnsupportedImportFormat()
        {
            // A random name in the temp folder keeps runs apart. The text written is not RIFF
            // data, so the file is not valid WAV content despite its extension.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".wav");
            File.WriteAllText(path, "not a RIFF file");
            var security = new Mock<ISecurityService>();
            // Site data is stubbed with a 32-byte site id and site encryption mode, so any code
            // that reads it gets a value instead of the mock's default.
            security.Setup(s => s.GetSiteData()).Returns(new SiteData { SiteId = new byte[32], EncryptionMode = (int)EncryptionMode.Site });
            var audioSettings = new Mock<IAudioSettingsService>();
            // The codec name is the same for either argument value.
            audioSettings.Setup(s => s.GetCodecName(It.IsAny<bool>())).Returns("NO CODEC");
            var session = new FakeSession(security.Object, audioSettings.Object, new Mock<IUserService>().Object, new Mock<ILoggerService>().Object);
            var helper = new ImportFileHelper(new Mock<IOpenFileDialogFactory>().Object, new Mock<IFileAccessor>().Object, session,
                new Mock<ICommsProtocolFactory>().Object, new Mock<IMarshalUtilities>().Object,
                new AudioConversionWorker(session, new ExporterTests.ManagerProvider()));

            // The finally block removes the temp file whether or not the assertions pass.
            try
            {
                Assert.Equal(ErrorCode.M_UnsupportedImportFormat, helper.ConvertToSelmeria(path, out var selmeria, out _, out _));
                Assert.Null(selmeria);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
