/*
 * Checks how the system tray handler and manager build the tray icon's tooltip from pending tasks
 * counted per priority. NewHandler wires a handler to an in-memory notify icon that records its
 * text, visibility and menu captions. It also supplies a dispatcher that runs each action inline.
 * The first test goes through SystemTrayManager: publishing LoggedInEvent leads to the mocked
 * folder and task services being read, and a later TasksUpdated event changes the counts. The
 * second test feeds per-folder priority records straight into the handler, then removes a folder
 * to check that a task still held by another folder keeps its count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Module.SystemTray;
using TalraLio.Client.Module.SystemTray.Model;
using TalraLio.NetCommon;
using Xunit;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Modules.Tests
{
    /// <summary>Job 10: the tray icon's tooltip counts the pending tasks of notifying folders per priority.</summary>
    public class SystemTrayTests
    {
        /// <summary>
        /// Implements the notify icon interface in memory. DoubleClick ignores subscriptions, and
        /// AddMenuItem keeps only the caption so the menu order can be compared.
        /// </summary>
        private sealed class FakeNotifyIcon : INotifyIconWrapper
        {
            public Icon Icon { get; set; }
            public string Text { get; set; }
            public bool Visible { get; set; }
            public event EventHandler DoubleClick { add { } remove { } }
            public List<string> MenuItems { get; } = new List<string>();
            public void AddMenuItem(string caption, EventHandler eventHandler) => MenuItems.Add(caption);
        }

        /// <summary>
        /// Static and shared by both tests; in both tests' expected tooltips the Urgent line comes
        /// before the Normal line.
        /// </summary>
        private static readonly Priority Urgent = new Priority { Id = Guid.NewGuid(), DisplayName = "Urgent", Order = 2 };
        private static readonly Priority Normal = new Priority { Id = Guid.NewGuid(), DisplayName = "Normal", Order = 1 };

        /// <summary>
        /// The state defaults to the Pending dictation state, which is the only state the task
        /// service mock answers for.
        /// </summary>
        private static Task NewTask(Priority priority, Guid? state = null) =>
            new Task { Id = Guid.NewGuid(), Priority = priority, Status = new Status { Id = state ?? PelriRo.DictationState.Pending } };

        private static (SystemTrayHandler handler, FakeNotifyIcon icon, EventAggregator events) NewHandler()
        {
            var icon = new FakeNotifyIcon();
            var dispatcher = new Mock<IApplicationDispatcherWrapper>();
            // Runs dispatched work inline, so the icon text is already updated when the call that
            // caused it returns.
            dispatcher.Setup(x => x.Invoke(It.IsAny<Action>())).Callback<Action>(a => a());
            var events = new EventAggregator();
            var handler = new SystemTrayHandler(icon, events, dispatcher.Object, Mock.Of<ISettingsGlobalInteractionViewModel>());
            return (handler, icon, events);
        }

        [Fact]
        public void Login_counts_pending_tasks_of_notifying_and_transcription_folders_by_priority()
        {
            var (handler, icon, events) = NewHandler();
            // Inbox counts because it asks for notifications, and Typing counts because it is a
            // transcription folder. Archive has neither.
            var inbox = new Folder { Id = Guid.NewGuid(), Name = "Inbox", ReceiveNotifications = true };
            var transcription = new Folder { Id = Guid.NewGuid(), Name = "Typing", FolderType = TalraLioFolderType.Transcription };
            var quiet = new Folder { Id = Guid.NewGuid(), Name = "Archive" };
            // The same Task instance sits in two counted folders. Summing per folder would give 3
            // Urgent, while counting distinct tasks gives 2: shared plus the transcription
            // folder's own Urgent task.
            var shared = NewTask(Urgent);
            var tasksByFolder = new Dictionary<Guid, ICollection<Task>>
            {
                [inbox.Id] = new List<Task> { shared, NewTask(Normal) },
                [transcription.Id] = new List<Task> { shared, NewTask(Urgent) },
                [quiet.Id] = new List<Task> { NewTask(Urgent) },
            };

            var folderService = new Mock<IFolderService>();
            folderService.Setup(x => x.GetAll()).Returns(new List<Folder> { inbox, transcription, quiet });
            var taskService = new Mock<ITaskService>();
            // Answers only for the Pending state. The lambda looks each folder up in
            // tasksByFolder, so a query for an unknown folder id throws KeyNotFoundException.
            taskService.Setup(x => x.GetTasksInFolderByState(It.IsAny<Guid>(), PelriRo.DictationState.Pending))
                .Returns<Guid, Guid>((folder, state) => tasksByFolder[folder]);
            var sessionInfo = new Mock<ISessionInfo>();
            sessionInfo.Setup(x => x.UserInfo).Returns(new UserInfo());
            var session = new Mock<ISession>();
            session.Setup(x => x.GetService<IFolderService>()).Returns(folderService.Object);
            session.Setup(x => x.GetService<ITaskService>()).Returns(taskService.Object);
            session.Setup(x => x.SessionInfo).Returns(sessionInfo.Object);
            var threads = new Mock<IThreadOptionProvider>();
            // Background work is mapped to PublisherThread, so the login handling runs inside
            // Publish and the icon is set when Publish returns.
            threads.Setup(x => x.Background).Returns(ThreadOption.PublisherThread);

            var manager = new SystemTrayManager(session.Object, handler, events, threads.Object);
            events.GetEvent<LoggedInEvent>().Publish(new LoggedInEventArgs());

            var nl = Environment.NewLine;
            Assert.True(icon.Visible);
            Assert.Equal(new[] { "Audio Preferences", "Settings", "Toggle Assistant" }, icon.MenuItems);
            // The shared task is counted once; the archive folder (no notifications) is not counted.
            Assert.Equal($"2 Urgent tasks{nl}1 Normal task{nl}", icon.Text);

            // The normal task leaves Pending: its line goes.
            var normal = tasksByFolder[inbox.Id].Last();
            // A new status Id takes the task out of Pending. This is the same Task object that
            // tasksByFolder holds, so the change shows there too.
            normal.Status = new Status { Id = Guid.NewGuid() };
            // The event carries the service, the changed tasks and a Guid. The Normal line must go
            // from this update alone, with no new query set up.
            taskService.Raise(x => x.TasksUpdated += null, taskService.Object, new List<Task> { normal }, Guid.NewGuid());
            Assert.Equal($"2 Urgent tasks{nl}", icon.Text);
        }

        [Fact]
        public void Removing_a_folder_drops_only_tasks_left_in_no_folder()
        {
            var (handler, icon, _) = NewHandler();
            var a = new Folder { Id = Guid.NewGuid(), Name = "A" };
            var b = new Folder { Id = Guid.NewGuid(), Name = "B" };
            var inBoth = NewTask(Urgent);
            var onlyA = NewTask(Normal);
            // Each record links a task id, its priority and its folders. inBoth is given twice,
            // once for A and once for B, and still counts as one Urgent task.
            handler.AddTaskPriorities(new ITaskPriorities[]
            {
                new TaskPriorities(inBoth.Id, Urgent, new List<Folder> { a }),
                new TaskPriorities(inBoth.Id, Urgent, new List<Folder> { b }),
                new TaskPriorities(onlyA.Id, Normal, new List<Folder> { a }),
            });
            var nl = Environment.NewLine;
            Assert.Equal($"1 Urgent task{nl}1 Normal task{nl}", icon.Text);

            // After A goes, inBoth is still held by B, so only onlyA's Normal line disappears.
            handler.RemoveFolderCount(new[] { a.Id });

            Assert.Equal($"1 Urgent task{nl}", icon.Text);
        }
    }
}
