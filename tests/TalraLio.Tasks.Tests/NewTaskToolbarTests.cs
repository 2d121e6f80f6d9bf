/*
 * Builds the new-task toolbar with a rights service that is a loose mock, so every right check
 * answers false. It then publishes the ambient-opened event with false and checks that the voice
 * task command stays disabled.
 */
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Module.Tasks.Managers;
using TalraLio.Module.Tasks.ViewModel;
using Microsoft.Practices.Prism.PubSubEvents;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    // The new-task toolbar (066 NewTaskToolbarViewModel): its buttons follow the user's rights.
    public class NewTaskToolbarTests
    {
        [Fact]
        public void Closing_an_ambient_capture_leaves_a_voice_task_closed_to_a_user_without_the_right()
        {
            var session = new Mock<ISession>();
            // A loose Moq mock returns false from each bool method, so the user holds no rights.
            session.Setup(s => s.GetService<IUserRightService>()).Returns(new Mock<IUserRightService>().Object);
            var events = new EventAggregator();
            var toolbar = new NewTaskToolbarViewModel(session.Object, events, new Mock<IThreadOptionProvider>().Object,
                new Mock<ICurrentUserManager>().Object, new Mock<IAmbientEligibilityHelper>().Object,
                new Mock<ITaskApplicationJumpListManager>().Object, new Mock<IApplicationDispatcherWrapper>().Object);

            // Published after construction, so the toolbar's subscription is already in place.
            events.GetEvent<HealthcareAmbientOpenedEvent>().Publish(new HealthcareAmbientOpenedEventArgs(false));

            Assert.False(toolbar.CreateVoiceTaskCommand.CanExecute(null));
        }
    }
}
