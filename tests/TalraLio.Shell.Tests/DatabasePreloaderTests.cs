using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Shell.Initialisation;
using Unity;
using Xunit;

namespace TalraLio.Shell.Tests
{
    public class DatabasePreloaderTests
    {
        /// <summary>
        /// The preloader as the start registers it: its session's database preload (018 InitialisationService over
        /// 007 LocalDBInitialiser, from the client API's container) creates the "MemoryContext" database of the
        /// shell's App.config (this test's configuration). Mono cannot build the session itself (no WCF): a fake stands
        /// in, not logged in yet (its state is the default, Inactive), and hands the service on.
        /// </summary>
        [Fact]
        public async Task Preloader_creates_the_in_memory_database_of_the_shells_configuration()
        {
            var api = new ApiContainer(new ClientApplication(TalraLioApplication.Hub));
            UnityConfiguration.Container.RegisterInstance(new Fake().As<ISessionInfo>());
            var preload = api.Resolve<IInitialisationService>();
            var session = new Fake().On("GetService", call => call.GenericArguments[0] == typeof(IInitialisationService) ? preload : new Fake().As<ILoggerService>());

            Assert.True(await new DatabasePreloader(session.As<ISession>(), TaskScheduler.Default).StartPreloading());
        }
    }
}
