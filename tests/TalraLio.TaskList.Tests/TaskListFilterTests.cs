/*
 * Runs FolderNotificationFilter.FilterFolderNotifications over dictionaries that map folders to
 * new tasks, with the subscription right switched on or off through FolderTreeTests.Session, and
 * InsertInOrder over mocked task rows. The filter results show a task listed under both the outbox
 * and a subscribed folder kept under the outbox only, folders dropped when the right is missing or
 * they are hidden, and the outbox kept although its ReceiveNotifications is false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.NetCommon;
using Xunit;

namespace TalraLio.TaskList.Tests
{
    /// <summary>
    /// Which folders' new tasks the task list notifies about, and where new tasks go in a folder's list.
    /// </summary>
    public class TaskListFilterTests
    {
        /// <summary>
        /// Each filter gets its own EventAggregator, so two filters built in one test share no
        /// events.
        /// </summary>
        static FolderNotificationFilter Filter(bool canSubscribe) =>
            new FolderNotificationFilter(new FolderRightsManager(FolderTreeTests.Session(canSubscribe).Object, new EventAggregator()));

        static Folder Folder(string name, TalraLioFolderType type, bool notify, bool visible = true) =>
            new Folder { Id = Guid.NewGuid(), Name = name, FolderType = type, ReceiveNotifications = notify, Visible = visible };

        static Task NewTask() => new Task { Id = Guid.NewGuid() };

        [Fact]
        public void A_task_in_the_outbox_and_a_subscribed_folder_is_notified_once_under_the_outbox()
        {
            // ReceiveNotifications is false for the outbox, so it is kept by its type, not by a
            // subscription.
            var outbox = Folder("Outbox", TalraLioFolderType.Outbox, notify: false);
            var shared = Folder("Shared", TalraLioFolderType.Personal, notify: true);
            var both = NewTask();
            var sharedOnly = NewTask();

            var result = Filter(canSubscribe: true).FilterFolderNotifications(new Dictionary<Folder, IList<Task>>
            {
                { shared, new List<Task> { both, sharedOnly } },
                { outbox, new List<Task> { both } },
            });

            // both is left only under the outbox, and sharedOnly stays under shared.
            Assert.Equal(new[] { both.Id }, result[outbox].Select(t => t.Id).ToArray());
            Assert.Equal(new[] { sharedOnly.Id }, result[shared].Select(t => t.Id).ToArray());
        }

        [Fact]
        public void Without_the_subscription_right_only_the_outbox_notifies()
        {
            var outbox = Folder("Outbox", TalraLioFolderType.Outbox, notify: false);
            var shared = Folder("Shared", TalraLioFolderType.Personal, notify: true);
            var hiddenSubscribed = Folder("Hidden", TalraLioFolderType.Personal, notify: true, visible: false);

            var folders = new Dictionary<Folder, IList<Task>>
            {
                { shared, new List<Task> { NewTask() } },
                { hiddenSubscribed, new List<Task> { NewTask() } },
                { outbox, new List<Task> { NewTask() } },
            };

            // Without the right the keys are exactly the outbox; shared and the hidden folder are
            // dropped despite ReceiveNotifications true.
            Assert.Equal(new[] { outbox }, Filter(canSubscribe: false).FilterFolderNotifications(folders).Keys.ToArray());
            // With the right, a hidden folder still does not notify.
            Assert.DoesNotContain(hiddenSubscribed, Filter(canSubscribe: true).FilterFolderNotifications(folders).Keys);
        }

        /// <summary>
        /// Completed defaults to null, which rows sorted by creation do not need.
        /// </summary>
        static ITaskViewModel TaskViewModel(DateTime created, DateTime? completed = null)
        {
            var task = new Mock<ITaskViewModel>();
            task.SetupGet(t => t.Created).Returns(created);
            task.SetupGet(t => t.Completed).Returns(completed);
            return task.Object;
        }

        [Fact]
        public void New_tasks_go_in_newest_first_by_completion_in_the_completed_folder_and_by_creation_elsewhere()
        {
            var day = new DateTime(2024, 3, 1);
            // Named by completion hour: ten is completed 10:00 and created 8:00, nine completed
            // 9:00 and created 11:00, ninethirty completed 9:30 and created 7:00.
            var ten = TaskViewModel(day.AddHours(8), day.AddHours(10));
            var nine = TaskViewModel(day.AddHours(11), day.AddHours(9));
            var ninethirty = TaskViewModel(day.AddHours(7), day.AddHours(9.5));

            var completed = new Collection<ITaskViewModel> { ten, nine };
            completed.InsertInOrder(ninethirty, TalraLioFolderType.CompletedFolder);
            // By completion, newest first: 9:30 lands between 10:00 and 9:00, although ninethirty
            // was created earliest.
            Assert.Equal(new[] { ten, ninethirty, nine }, completed.ToArray());

            var inbox = new Collection<ITaskViewModel> { nine, ten };
            inbox.InsertInOrder(ninethirty, TalraLioFolderType.Inbox);
            // In the inbox the order is by creation: nine (11:00) before ten (8:00), and
            // ninethirty, created at 7:00 and the oldest, goes last.
            Assert.Equal(new[] { nine, ten, ninethirty }, inbox.ToArray());
        }
    }
}
