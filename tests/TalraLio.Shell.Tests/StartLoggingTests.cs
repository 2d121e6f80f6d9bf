using System.Reflection;
using Microsoft.Practices.Prism.UnityExtensions;
using TalraLio.Client.Shell.Bootstrapping;
using TalraLio.Logging;
using Unity;
using Xunit;

namespace TalraLio.Shell.Tests
{
    public class StartLoggingTests
    {
        /// <summary>
        /// The start's log (062, from the logging settings of the program's App.config: Warning by default) also takes the
        /// legacy logger's calls (061 CalriNor, which the service factory, forms, common UI and trace listeners call), so
        /// they are written at the log's level, not by CalriNor's own event log at errors only. The start is run up to
        /// its registrations, whose first WPF type Mono cannot load.
        /// </summary>
        [Fact]
        public void The_legacy_logger_writes_to_the_starts_log_at_its_level()
        {
            var bootstrapper = new TalraLioBootstrapper();
            typeof(UnityBootstrapper).GetProperty("Container").SetValue(bootstrapper, new UnityContainer());
            typeof(UnityBootstrapper).GetProperty("Logger").SetValue(bootstrapper, new Microsoft.Practices.Prism.Logging.TraceLogger());
            typeof(UnityBootstrapper).GetProperty("ModuleCatalog").SetValue(bootstrapper, new Microsoft.Practices.Prism.Modularity.ModuleCatalog());
            try
            {
                typeof(TalraLioBootstrapper).GetMethod("ConfigureContainer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bootstrapper, null);
            }
            catch (TargetInvocationException e) when (e.InnerException.Message.Contains("PresentationFramework"))
            {
            }

            Assert.Equal(LogLevel.LOG_WARNINGS, CalriNor.OutputLevel);
        }
    }
}
