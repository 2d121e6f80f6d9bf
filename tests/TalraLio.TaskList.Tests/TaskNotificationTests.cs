/*
 * Builds the module's TaskNotificationDispatcher by reflection and checks the toast request it
 * publishes on the EventAggregator for a group task: the task itself as content and an image path
 * ending in the group icon file.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Helpers.Notifications;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Tray and notifications audit: a new group task's toast takes the group (stencil) icon.
    /// </summary>
    public class TaskNotificationTests
    {
        [Fact]
        public void A_new_group_task_gets_a_toast_with_the_group_icon()
        {
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(new Mock<IUserSettingsService>().Object);
            var events = new EventAggregator();
            ToastNotificationRequestEventArgs toast = null;
            events.GetEvent<ToastNotificationRequestEvent>().Subscribe(t => toast = t);
            // The type is looked up by full name in the assembly that declares
            // ITaskNotificationDispatcher, so a rename fails here at run time rather than at
            // compile time.
            var dispatcherType = typeof(ITaskNotificationDispatcher).Assembly.GetType("TalraLio.Client.Module.TaskList.Helpers.TaskNotificationDispatcher");
            // Arguments follow the constructor's order: the aggregator, two nulls, the session and
            // an EventQueueDispatcherFactory; a change of parameters fails at run time.
            var dispatcher = (ITaskNotificationDispatcher)Activator.CreateInstance(dispatcherType,
                events, null, null, session.Object, new EventQueueDispatcherFactory());
            var task = new Task { Title = "Group", TaskType = (int)NetCommon.TaskType.Group };

            dispatcher.DispatchNewTaskToastNotification(task);

            Assert.Same(task, toast.Content);
            // Only the end of the path is checked, so the folder part may change.
            Assert.EndsWith("Group-60x60.png", toast.ImageSource);
        }
    }
}
