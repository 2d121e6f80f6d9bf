using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using IUserRightService = TalraLio.Client.API.Services.Interfaces.IUserRightService;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Services;
using TalraLio.Client.Services.Common;
using TalraLio.Client.Services.Common.CustomBindings;
using TalraLio.Client.Services.Common.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;
using Unity;
using Xunit;
using ApiTaskParameters = TalraLio.Client.API.Model.TaskParameters;

namespace TalraLio.Modules.Tests
{
    /// <summary>Job 13: the client hosts TaskService and SessionService for other applications on this machine.</summary>
    public class LocalServicesTests
    {
        [Fact]
        public void Another_application_starts_a_dictation_through_the_local_task_service_once_the_recorder_is_up()
        {
            const TalraLioApplication application = TalraLioApplication.Translation;
            var events = new EventAggregator();
            var rights = new Mock<IUserRightService>();
            rights.Setup(x => x.UserHasRight(PelriRo.UserRights.FileNew)).Returns(true);
            rights.Setup(x => x.UserHasRight(PelriRo.UserRights.ProfileVoiceFiles)).Returns(true);
            var session = new Mock<ISession>();
            session.Setup(x => x.GetService<IUserRightService>()).Returns(rights.Object);
            var clientApplication = new Mock<IClientApplication>();
            clientApplication.Setup(x => x.Application).Returns(application);
            var created = new List<ApiTaskParameters>();
            var recorder = new Mock<IRecorderManager>();
            recorder.Setup(x => x.CreateDictation(It.IsAny<ApiTaskParameters>())).Callback<ApiTaskParameters>(created.Add);

            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(events);
            container.RegisterInstance(session.Object);
            container.RegisterInstance(clientApplication.Object);
            container.RegisterInstance(recorder.Object);
            var module = new ServicesModule(container);
            module.Initialize();

            var bindings = new BindingFactory();
            var uris = new UriProvider(bindings);
            var binding = bindings.CreateSecureBinding();
            var baseAddress = uris.GetBaseAddress(application);
            Assert.Equal($"{binding.Scheme}://localhost:{UriProvider.BasePort + (int)application}/TalraLio/Translation/", baseAddress);
            var sessions = new ChannelFactory<ISessionService>(binding, new EndpointAddress(baseAddress + uris.CreateRelativeAddress<ISessionService>()));
            var tasks = new ChannelFactory<ITaskService>(binding, new EndpointAddress(baseAddress + uris.CreateRelativeAddress<ITaskService>()));
            try
            {
                var sessionClient = sessions.CreateChannel();
                var taskClient = tasks.CreateChannel();
                sessionClient.Ping();

                // Before the recorder is initialised the workstation counts as not logged on.
                var fault = Assert.Throws<FaultException<ServiceFault>>(() => taskClient.Create(TaskType.VoiceFile, new TaskParameters { Title = "Early" }));
                Assert.Equal((int)ErrorCode.WorkstationNotRegistered, fault.Detail.ErrorCode);

                events.GetEvent<RecorderInitializedEvent>().Publish(new RecorderInitializedEventArgs());
                sessionClient.Logon();
                taskClient.Create(TaskType.VoiceFile, new TaskParameters
                {
                    Title = "Letter to Smith",
                    IsProfiled = true,
                    WorkflowSetByUser = true,
                    CustomAttributes = new Dictionary<string, string> { ["Matter"] = "42" }
                });
                taskClient.ShowActiveTask();

                var parameters = Assert.Single(created);
                Assert.Equal("Letter to Smith", parameters.Title);
                Assert.True(parameters.IsProfiled);
                Assert.True(parameters.WorkflowSetByUser);
                Assert.Equal("42", parameters.CustomAttributes["Matter"]);
                recorder.Verify(x => x.ShowActiveTask(), Times.Once);

                // A now task needs its own right, which this user lacks.
                fault = Assert.Throws<FaultException<ServiceFault>>(() => taskClient.Create(TaskType.NowTask, null));
                Assert.Equal((int)ErrorCode.NoRightsToCreateTaskType, fault.Detail.ErrorCode);
            }
            finally
            {
                sessions.Abort();
                tasks.Abort();
                var hosts = (IList<ServiceHost>)typeof(ServicesModule).GetField("_serviceHosts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module);
                foreach (var host in hosts)
                {
                    host.Abort();
                }
            }
        }
    }
}
