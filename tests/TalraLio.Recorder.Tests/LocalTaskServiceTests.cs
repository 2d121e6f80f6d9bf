/*
 * Drives the recorder manager, built by reflection from the recorder module's assembly, along two
 * paths. In the first, ShowActiveTask must reach the task-window state service exactly once. In
 * the second, TaskServiceWorker.Create is called while the ITaskService mock throws ApiException,
 * and the call must fail with a ServiceException that carries the same error code. Both tests
 * build the manager through the Manager helper, and the collection definition at the end keeps the
 * class apart from other test collections.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder;
using TalraLio.Client.Module.Services.Workers;
using TalraLio.Core;
using TalraLio.NetCommon;
using Xunit;
using ServiceException = TalraLio.Client.Module.Services.ServiceException;
using LocalTaskParameters = TalraLio.Client.Services.Common.TaskParameters;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// The local task service (001) reaches the recorder manager: ShowActiveTask brings the task window (066, where its
    /// created dictations open) forward, and a dictation the task service cannot create is refused with its error code.
    /// Run alone: building the recorder manager beside other tests' type loading crashes Mono now and then.
    /// </summary>
    [Collection(nameof(LocalTaskServiceTests))]
    public class LocalTaskServiceTests
    {
        [Fact]
        public void ShowActiveTaskBringsTheOpenTaskWindowForward()
        {
            var taskWindows = new Mock<ITaskWindowStateService>();
            var manager = Manager(new Mock<ITaskService>().Object, new EventAggregator(), taskWindows.Object);

            manager.ShowActiveTask();

            taskWindows.Verify(x => x.ShowActiveTask(), Times.Once);
        }

        [Fact]
        public void A_dictation_the_task_service_cannot_create_is_refused_with_the_task_services_error_code()
        {
            var tasks = new Mock<ITaskService>();
            // Declared only so the setup expression has a variable for the out parameter.
            TaskOptions options;
            // The throw is set up only for TaskType.Voice with any parameters. A call with any
            // other task type gets the mock's default result instead.
            tasks.Setup(x => x.Create(TaskType.Voice, out options, It.IsAny<ITaskParameters>())).Throws(new ApiException(ErrorCode.FAILED_TO_ASSIGN_WORKFLOW));
            var rights = new Mock<IUserRightService>();
            // Only FileNew is granted. Any other UserHasRight query returns false from the loose
            // mock.
            rights.Setup(x => x.UserHasRight(PelriRo.UserRights.FileNew)).Returns(true);
            var events = new EventAggregator();
            // One EventAggregator is handed to the SessionManager, the worker and the manager, so
            // the event published next is seen by whichever of them subscribes.
            var worker = new TaskServiceWorker(new FakeSession(rights.Object), new SessionManager(events, new ManualResetWaitEvent()), events,
                Manager(tasks.Object, events, new Mock<ITaskWindowStateService>().Object));
            events.GetEvent<RecorderInitializedEvent>().Publish(new RecorderInitializedEventArgs());

            var refused = Assert.Throws<ServiceException>(() => worker.Create(TaskType.VoiceFile, new LocalTaskParameters { Title = "Letter" }));
            Assert.Equal(ErrorCode.FAILED_TO_ASSIGN_WORKFLOW, refused.ErrorCode);
        }

        private static IRecorderManager Manager(ITaskService tasks, IEventAggregator events, ITaskWindowStateService taskWindows)
        {
            // Looks up RecorderManager by its full name in the assembly that holds RecorderModule.
            // A renamed type makes GetType return null, and CreateInstance then throws. The
            // session, aggregator, thread-option mock and taskWindows go into their constructor
            // positions with null everywhere else, and the count and order must fit a constructor
            // or CreateInstance throws MissingMethodException.
            var managerType = typeof(RecorderModule).Assembly.GetType("TalraLio.Client.Module.Recorder.RecorderManager");
            return (IRecorderManager)Activator.CreateInstance(managerType, null, new FakeSession(tasks), null,
                events, new Mock<IThreadOptionProvider>().Object, null, null, null, null, null, taskWindows);
        }
    }

    /// <summary>
    /// DisableParallelization makes this collection run on its own rather than alongside other
    /// collections.
    /// </summary>
    [CollectionDefinition(nameof(LocalTaskServiceTests), DisableParallelization = true)]
    public class LocalTaskServiceCollection
    {
    }
}
