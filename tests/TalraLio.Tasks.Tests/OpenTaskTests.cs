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
            var task = new Task
            {
                Id = Guid.NewGuid(),
                Status = new Status { Id = Guid.NewGuid() },
                Workflow = new Workflow { Id = Guid.NewGuid() },
                WorkflowStep = Guid.NewGuid(),
                Files = new List<TaskFile> { new TaskFile { AuxiliaryFile = new AuxiliaryFile { Type = 2 } } }
            };
            var taskService = new Mock<ITaskService>();
            taskService.Setup(s => s.Open(task.Id)).Returns(task);
            var sessionInfo = new Mock<ISessionInfo>();
            // The session reports Active once it is up (the helper is made after logon).
            sessionInfo.Setup(i => i.State).Returns(State.Active);
            var session = new Mock<ISession>();
            session.Setup(s => s.SessionInfo).Returns(sessionInfo.Object);
            session.Setup(s => s.GetService<ITaskService>()).Returns(taskService.Object);
            session.Setup(s => s.GetService<ILoggerService>()).Returns(new Mock<ILoggerService>().Object);
            session.Setup(s => s.GetService<IUserRightService>()).Returns(new Mock<IUserRightService>().Object);
            var downloads = new Mock<IDownloadManager>();
            downloads.Setup(d => d.DownloadFiles(It.IsAny<IList<TaskFile>>())).Returns(System.Threading.Tasks.Task.CompletedTask);

            var helper = new OpenHelper(session.Object, new EventAggregator(), new Mock<IErrorDispatcher>().Object,
                new ITaskValidator[0], downloads.Object, new Mock<ITaskWindowStateService>().Object);

            Assert.Null(helper.Action(task));
            downloads.Verify(d => d.DownloadFiles(It.Is<IList<TaskFile>>(f => f.Count == 1)), Times.Once);
        }
    }
}
