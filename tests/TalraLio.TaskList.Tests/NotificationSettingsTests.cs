using System;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Helpers.Notifications;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Job 9: the alert priority the notification settings page saves (AlertPriority) is the one alerts split by.
    /// </summary>
    public class NotificationSettingsTests
    {
        [Fact]
        public void Mixed_alerts_split_by_the_saved_alert_priority()
        {
            var low = new Priority { Id = Guid.NewGuid(), Order = 1 };
            var high = new Priority { Id = Guid.NewGuid(), Order = 2 };
            var settings = new Mock<IUserSettingsService>();
            settings.Setup(s => s.GetLocalSetting<int>("AlertType")).Returns((int)UserNotificationPreference.Mixed);
            settings.Setup(s => s.GetLocalSetting<string>("AlertPriority")).Returns(high.Id.ToString());
            settings.Setup(s => s.GetLocalSetting<string>("NotificationPriority")).Returns(low.Id.ToString());
            var priorities = new Mock<IPriorityService>();
            priorities.Setup(p => p.GetAll()).Returns(new[] { low, high });
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(settings.Object);
            session.Setup(s => s.GetService<IPriorityService>()).Returns(priorities.Object);
            var dispatcher = new Mock<ITaskNotificationDispatcher>();
            var task = new Task { Priority = low };

            new EscalationNotifier(session.Object, dispatcher.Object).Notify(new[] { task }, null, false);

            dispatcher.Verify(d => d.DispatchNewTaskToastAlert(task), Times.Once);
            dispatcher.Verify(d => d.DispatchTaskDesktopAlert(It.IsAny<Task>()), Times.Never);
        }
    }
}
