/*
 * Exercises EscalationNotifier and NotificationSettingsViewModel through a mocked session whose
 * settings and priority services return fixed values. The first test gives AlertPriority and
 * NotificationPriority different priorities and checks which dispatcher call a low-priority task
 * gets; the second selects a priority on the page, runs SaveCommand and checks the key it is
 * written under; the third raises the priority service's events before any priority list exists
 * and expects no exception.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Helpers.Notifications;
using TalraLio.Client.Module.TaskList.ViewModel;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Job 9: the alert priority the notification settings page saves (AlertPriority) is the one alerts split by; the page saves the priority of its Mixed choice, the one the notifiers split by.
    /// </summary>
    public class NotificationSettingsTests
    {
        [Fact]
        public void Mixed_alerts_split_by_the_saved_alert_priority()
        {
            // Order ranks the two priorities: low is 1 and high is 2.
            var low = new Priority { Id = Guid.NewGuid(), Order = 1 };
            var high = new Priority { Id = Guid.NewGuid(), Order = 2 };
            var settings = new Mock<IUserSettingsService>();
            settings.Setup(s => s.GetLocalSetting<int>("AlertType")).Returns((int)UserNotificationPreference.Mixed);
            // AlertPriority names high and NotificationPriority names low, so the outcome shows
            // which of the two keys the notifier reads for alerts.
            settings.Setup(s => s.GetLocalSetting<string>("AlertPriority")).Returns(high.Id.ToString());
            settings.Setup(s => s.GetLocalSetting<string>("NotificationPriority")).Returns(low.Id.ToString());
            var priorities = new Mock<IPriorityService>();
            priorities.Setup(p => p.GetAll()).Returns(new[] { low, high });
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(settings.Object);
            session.Setup(s => s.GetService<IPriorityService>()).Returns(priorities.Object);
            var dispatcher = new Mock<ITaskNotificationDispatcher>();
            // With the saved alert priority at high (Order 2), this task of Order 1 falls below it
            // and, in Mixed mode, gets a toast instead of a desktop alert.
            var task = new Task { Priority = low };

            new EscalationNotifier(session.Object, dispatcher.Object).Notify(new[] { task }, null, false);

            dispatcher.Verify(d => d.DispatchNewTaskToastAlert(task), Times.Once);
            dispatcher.Verify(d => d.DispatchTaskDesktopAlert(It.IsAny<Task>()), Times.Never);
        }

        [Fact]
        public void Mixed_notifications_save_the_priority_picked_on_the_page()
        {
            var normal = new Priority { Id = Guid.NewGuid(), Order = 1, IsDefault = true };
            var urgent = new Priority { Id = Guid.NewGuid(), Order = 2 };
            var settings = new Mock<IUserSettingsService>();
            settings.Setup(s => s.GetLocalSetting<int>("NotificationType")).Returns((int)UserNotificationPreference.Mixed);
            var priorities = new Mock<IPriorityService>();
            priorities.Setup(p => p.GetAll()).Returns(new[] { normal, urgent });
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(settings.Object);
            session.Setup(s => s.GetService<IPriorityService>()).Returns(priorities.Object);
            // Without this setup the plain session mock would return null for IFolderService.
            session.Setup(s => s.GetService<IFolderService>()).Returns(new Mock<IFolderService>().Object);
            var page = new NotificationSettingsViewModel(session.Object, new Mock<ICurrentUserManager>().Object, new EventAggregator());

            // urgent is not the IsDefault priority, so the saved Id can only come from this
            // selection.
            page.SelectedTaskNotificationPriority = urgent;
            page.SaveCommand.Execute(new SaveSettingsEventArgs());

            // The priority chosen for Mixed notifications is saved under NotificationPriority,
            // once per save.
            settings.Verify(s => s.SetLocalSetting("NotificationPriority", urgent.Id.ToString()), Times.Once);
        }

        [Fact]
        public void Priority_events_before_any_priorities_are_loaded_change_nothing()
        {
            // No GetAll setup is made here, so no priorities are set up before the events are
            // raised.
            var priorities = new Mock<IPriorityService>();
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(new Mock<IUserSettingsService>().Object);
            session.Setup(s => s.GetService<IPriorityService>()).Returns(priorities.Object);
            // The notifier is not kept: only its construction matters, as the events below reach
            // whatever handlers it attached to the priority service.
            new EscalationNotifier(session.Object, new Mock<ITaskNotificationDispatcher>().Object);
            var added = new Priority { Id = Guid.NewGuid() };

            var error = Record.Exception(() =>
            {
                // Raise passes the service as sender and the array as argument; each event is
                // raised once, the delete carrying only the Id.
                priorities.Raise(p => p.PrioritiesAdded += null, priorities.Object, new[] { added });
                priorities.Raise(p => p.PrioritiesUpdated += null, priorities.Object, new[] { added });
                priorities.Raise(p => p.PrioritiesDeleted += null, priorities.Object, new[] { added.Id });
            });

            // Record.Exception returns null when the block throws nothing.
            Assert.Null(error);
        }
    }
}
