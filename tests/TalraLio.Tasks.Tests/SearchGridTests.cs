using System;
using System.Collections.Generic;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Module.Tasks;
using TalraLio.Module.Tasks.ViewModel;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using Xunit;

namespace TalraLio.Tasks.Tests
{
    // The search page (066 SearchGridView): its host object scriptedMethodBound, joined to the view model as the view joins it.
    public class SearchGridTests
    {
        [Fact]
        public async System.Threading.Tasks.Task The_pages_open_request_opens_the_task()
        {
            var task = new Task
            {
                Id = Guid.NewGuid(),
                Status = new Status { Id = PelriRo.DictationState.Pending },
                Workflow = new Workflow { Id = Guid.NewGuid() },
                WorkflowStep = Guid.NewGuid()
            };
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
            var downloads = new Mock<IDownloadManager>();
            downloads.Setup(d => d.DownloadFiles(It.IsAny<IList<TaskFile>>())).Returns(System.Threading.Tasks.Task.CompletedTask);
            var events = new EventAggregator();
            var opened = new System.Threading.Tasks.TaskCompletionSource<OpenTaskEventArgs>();
            events.GetEvent<OpenTaskEvent>().Subscribe(e => opened.TrySetResult(e), true);
            var errors = new Mock<IErrorDispatcher>().Object;
            var viewModel = new SearchGridViewModel(
                new TaskVerificationFactory(session.Object, events, errors, new ITaskValidator[0], downloads.Object, new Mock<ITaskWindowStateService>().Object),
                new Mock<INotificationDispatcher>().Object, new Mock<IUrlProvider>().Object, session.Object, errors,
                System.Threading.Tasks.TaskScheduler.Default, new Mock<IEnvironmentSettings>().Object);
            var handler = new ScriptedMessageHandler();
            handler.OpenTaskRequested += e =>
            {
                viewModel.OpenTask(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };

            await handler.OpenTask(task.Id.ToString(), task.Status.Id.ToString());

            Assert.True(opened.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(task.Id, opened.Task.Result.Task.Id);
        }
    }
}
