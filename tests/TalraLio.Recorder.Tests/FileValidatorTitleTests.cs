using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using Xunit;
using Resources = TalraLio.Client.Common.Infrastructure.Properties.Resources;

namespace TalraLio.Recorder.Tests
{
    public class FileValidatorTitleTests
    {
        [Fact]
        public void A_file_rejected_in_the_recorder_is_reported_under_the_recorder_title()
        {
            var events = new EventAggregator();
            INotification shown = null;
            events.GetEvent<FileValidatorNotificationRequestEvent>().Subscribe(n => shown = n, ThreadOption.PublisherThread, true);

            var types = new Mock<IAllowedFileTypeService>();
            types.Setup(t => t.GetAllowedFileTypesAsync(It.IsAny<CancellationToken>()))
                .ReturnsAsync(new List<string> { "pdf" });
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IAllowedFileTypeService>()).Returns(types.Object);
            var files = new Mock<IFileAccessor>();
            files.Setup(f => f.Exists(It.IsAny<string>())).Returns(true);
            files.Setup(f => f.GetExtension(It.IsAny<string>())).Returns(".exe");
            var app = new Mock<IClientApplication>();
            app.Setup(a => a.Application).Returns(TalraLioApplication.Recorder);
            var attachment = new Mock<IAttachmentView>();
            attachment.Setup(a => a.FilePath).Returns("setup.exe");

            new FileValidator(events, session.Object, new Mock<IFileInfoWrapper>().Object, files.Object, app.Object, new Mock<IFileValidatorSettings>().Object)
                .ValidateFiles(new List<IAttachmentView> { attachment.Object });

            Assert.Equal(Resources.RecorderWindowTitle, shown.Title);
        }
    }
}
