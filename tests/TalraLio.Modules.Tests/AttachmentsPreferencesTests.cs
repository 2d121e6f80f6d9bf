using System;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Module.Attachments.Events;
using TalraLio.Client.Module.Attachments.ViewModel;
using Xunit;

namespace TalraLio.Modules.Tests
{
    /// <summary>Job 7: the attachments preferences pick the default file and link add-ins among those discovered.</summary>
    public class AttachmentsPreferencesTests
    {
        private static IAttachmentsAddIn AddIn(Guid id, bool files, bool links)
        {
            var addIn = new Mock<IAttachmentsAddIn>();
            addIn.Setup(x => x.Id).Returns(id);
            addIn.Setup(x => x.IsFileAttachmentSupported).Returns(files);
            addIn.Setup(x => x.IsLinkAttachmentSupported).Returns(links);
            return addIn.Object;
        }

        [Fact]
        public async Task Saved_defaults_are_kept_only_for_discovered_add_ins_and_a_new_choice_is_saved()
        {
            var iManageId = Guid.NewGuid();
            var manager = new Mock<IAttachmentAddInManager>();
            manager.Setup(x => x.AddInDiscoveryTask).Returns(Task.FromResult(new[]
            {
                AddIn(FileSources.DefaultFileSourceId, files: true, links: false),
                AddIn(iManageId, files: true, links: true),
            }));
            var settings = new Mock<IUserSettingsService>();
            settings.Setup(x => x.GetLocalSetting<string>("DefaultFileAttachmentAddIn")).Returns(iManageId.ToString());
            settings.Setup(x => x.GetLocalSetting<string>("DefaultLinkAttachmentAddIn")).Returns(Guid.NewGuid().ToString());
            var session = new Mock<ISession>();
            session.Setup(x => x.GetService<IUserSettingsService>()).Returns(settings.Object);
            var events = new EventAggregator();
            var changed = 0;
            events.GetEvent<DefaultAttachmentAddInsChangedEvent>().Subscribe(_ => changed++, ThreadOption.PublisherThread, true);

            var viewModel = new AttachmentsPreferencesViewModel(manager.Object, session.Object, events);
            await viewModel.InitializationComplete;

            // Two file add-ins give a choice; one link add-in does not.
            Assert.True(viewModel.IsFileAttachmentVisible);
            Assert.False(viewModel.IsLinkAttachmentVisible);
            Assert.True(viewModel.IsVisible);
            Assert.Equal(iManageId, viewModel.SelectedFileAttachment);
            // The saved link add-in is no longer there: back to the default file source.
            Assert.Equal(FileSources.DefaultFileSourceId, viewModel.SelectedLinkAttachment);

            viewModel.SelectedFileAttachment = FileSources.DefaultFileSourceId;
            Assert.True(viewModel.SaveCommand.CanExecute(new SaveSettingsEventArgs()));
            viewModel.SaveCommand.Execute(new SaveSettingsEventArgs());

            settings.Verify(x => x.SetLocalSetting("DefaultFileAttachmentAddIn", FileSources.DefaultFileSourceId.ToString()));
            settings.Verify(x => x.SetLocalSetting("DefaultLinkAttachmentAddIn", FileSources.DefaultFileSourceId.ToString()));
            Assert.Equal(1, changed);
            Assert.False(viewModel.SaveCommand.CanExecute(new SaveSettingsEventArgs()));
        }
    }
}
