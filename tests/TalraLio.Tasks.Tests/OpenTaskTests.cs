/*
 * Drives OpenHelper.Action on a task with one auxiliary file and checks that the download manager
 * is asked once, for that single file. ActiveSession and Downloads build the mocks that
 * SearchGridTests reuses. The first is a session in the Active state whose task service returns
 * the same task for both lookup and open; the second is a download manager whose downloads
 * complete at once.
 */
using System;
using System.Collections.Generic;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using Microsoft.Practices.Prism.PubSubEvents;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    // Opening a task (029 OpenHelper, as the task list's open button runs it).
    public class OpenTaskTests
    {
        [Fact]
        public void A_task_opened_while_the_session_is_active_downloads_its_auxiliary_files()
        {
            // Every id is fresh; the one file carries an auxiliary file, so there is something to
            // download.
            var task = new Task
            {
                Id = Guid.NewGuid(),
                Status = new Status { Id = Guid.NewGuid() },
                Workflow = new Workflow { Id = Guid.NewGuid() },
                WorkflowStep = Guid.NewGuid(),
                Files = new List<TaskFile> { new TaskFile { AuxiliaryFile = new AuxiliaryFile { Type = 2 } } }
            };
            var session = ActiveSession(task);
            var downloads = Downloads();

            // No validators are passed, so none can hold the open back.
            var helper = new OpenHelper(session, new EventAggregator(), new Mock<IErrorDispatcher>().Object,
                new ITaskValidator[0], downloads.Object, new Mock<ITaskWindowStateService>().Object);

            // The test expects Action to return null and to have started the download by the time
            // it returns.
            Assert.Null(helper.Action(task));
            downloads.Verify(d => d.DownloadFiles(It.Is<IList<TaskFile>>(f => f.Count == 1)), Times.Once);
        }

        /// <summary>A session that is up: it reports Active once it is (an open helper is made after logon), and its task service opens the task.</summary>
        internal static ISession ActiveSession(Task task)
        {
            // GetById and Open answer only for this task's id; other ids get Moq's default null.
            var taskService = new Mock<ITaskService>();
            taskService.Setup(s => s.GetById(task.Id)).Returns(task);
            taskService.Setup(s => s.Open(task.Id)).Returns(task);
            var sessionInfo = new Mock<ISessionInfo>();
            sessionInfo.Setup(i => i.State).Returns(State.Active);
            var session = new Mock<ISession>();
            session.Setup(s => s.SessionInfo).Returns(sessionInfo.Object);
            session.Setup(s => s.GetService<ITaskService>()).Returns(taskService.Object);
            session.Setup(s => s.GetService<ILoggerService>()).Returns(new Mock<ILoggerService>().Object);
            session.Setup(s => s.GetService<IUserRightService>()).Returns(new Mock<IUserRightService>().Object);
            return session.Object;
        }

        internal static Mock<IDownloadManager> Downloads()
        {
            var downloads = new Mock<IDownloadManager>();
            // A completed task lets any caller that awaits the download carry on without waiting.
            downloads.Setup(d => d.DownloadFiles(It.IsAny<IList<TaskFile>>())).Returns(System.Threading.Tasks.Task.CompletedTask);
            return downloads;
        }
    }
}
