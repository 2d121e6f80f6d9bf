using System;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder;
using Xunit;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// The local task service's ShowActiveTask (001) reaches the recorder manager, which brings the task window
    /// (066, where its created dictations open) forward.
    /// </summary>
    public class LocalTaskServiceTests
    {
        [Fact]
        public void ShowActiveTaskBringsTheOpenTaskWindowForward()
        {
            var taskWindows = new Mock<ITaskWindowStateService>();
            var managerType = typeof(RecorderModule).Assembly.GetType("TalraLio.Client.Module.Recorder.RecorderManager");
            var manager = (IRecorderManager)Activator.CreateInstance(managerType, null, new FakeSession(new Mock<ITaskService>().Object), null,
                new EventAggregator(), new Mock<IThreadOptionProvider>().Object, null, null, null, null, null, taskWindows.Object);

            manager.ShowActiveTask();

            taskWindows.Verify(x => x.ShowActiveTask(), Times.Once);
        }
    }
}
