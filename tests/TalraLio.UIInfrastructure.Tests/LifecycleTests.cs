/*
 * Checks the lifecycle pieces wired through a real Prism EventAggregator. BackgroundLoader runs
 * its preloaders and cancels them on login. LifecycleModule starts the preloaders registered in a
 * Unity container. ApplicationStateManager shuts down on ShutdownEvent, and WindowManager shows
 * the shell after LoggedInEvent, but each reacts only after Initialise.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Module.Lifecycle;
using TalraLio.Client.Common.Module.Lifecycle.Application;
using TalraLio.Client.Common.Module.Lifecycle.Preloading;
using Unity;
using Xunit;

namespace TalraLio.UIInfrastructure.Tests
{
    /// <summary>
    /// 045 lifecycle: background preloading, shutdown on request, main window after login.
    /// </summary>
    public class LifecycleTests
    {
        [Fact]
        public async Task BackgroundLoader_RunsEveryPreloader_AndLoginCancelsThem()
        {
            var aggregator = new EventAggregator();
            // Finishes at once with true.
            var first = new Fake().On("StartPreloading", _ => Task.FromResult(true));
            var release = new TaskCompletionSource<bool>();
            // Stays pending until CancelPreloading completes it with false. The handler's null
            // return is ignored for the void method.
            var second = new Fake().On("StartPreloading", _ => release.Task)
                                   .On("CancelPreloading", _ => { release.TrySetResult(false); return null; });
            var loader = new BackgroundLoader(new List<IPreloader> { first.As<IPreloader>(), second.As<IPreloader>() }, aggregator);

            var running = loader.Start();
            // The second preloader is still pending, so Start cannot have finished.
            Assert.False(running.IsCompleted);

            // Logging in is what leads to CancelPreloading being called on each preloader.
            aggregator.GetEvent<LoggedInEvent>().Publish(new LoggedInEventArgs());

            // The results follow the preloaders' list order: true from the first, and false from
            // the cancelled second.
            Assert.Equal(new[] { true, false }, await running);
            Assert.Contains("CancelPreloading", first.Calls);
            Assert.Contains("CancelPreloading", second.Calls);
        }

        [Fact]
        public void LifecycleModule_StartsEveryRegisteredPreloader()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(new Fake().As<IShell>());
            container.RegisterInstance(new Fake().As<IApplicationWrapper>());
            // PublisherThread makes subscribers run inside Publish, so their effects can be
            // checked straight after.
            container.RegisterInstance(new Fake().On("get_UserInterface", _ => ThreadOption.PublisherThread).As<IThreadOptionProvider>());
            var first = new Fake().On("StartPreloading", _ => Task.FromResult(true));
            var second = new Fake().On("StartPreloading", _ => Task.FromResult(true));
            // Both are registered under names, and both must still be started by Initialize.
            container.RegisterInstance("First", first.As<IPreloader>());
            container.RegisterInstance("Second", second.As<IPreloader>());

            new LifecycleModule(container, new Fake().As<IConnectionMonitor>()).Initialize();

            Assert.Contains("StartPreloading", first.Calls);
            Assert.Contains("StartPreloading", second.Calls);
        }

        [Fact]
        public void ApplicationStateManager_ShutsDownOnShutdownEvent()
        {
            var aggregator = new EventAggregator();
            var application = new Fake();
            var manager = new ApplicationStateManager(application.As<IApplicationWrapper>(), aggregator);

            aggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));
            // Before Initialise nothing is subscribed, so the publish has no effect.
            Assert.DoesNotContain("Shutdown", application.Calls);

            manager.Initialise();
            aggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));
            // Exactly one Shutdown call: one publish after Initialise gives one shutdown.
            Assert.Single(application.Calls, "Shutdown");
            // Keeps the manager reachable up to this point, so it cannot be collected while the
            // events are published.
            System.GC.KeepAlive(manager);
        }

        [Fact]
        public void WindowManager_ShowsShellAfterLogin()
        {
            var aggregator = new EventAggregator();
            var shell = new Fake();
            // Subscribers run on the publishing thread, so Show happens during the Publish call.
            var threads = new Fake().On("get_UserInterface", _ => ThreadOption.PublisherThread);
            var manager = new WindowManager(aggregator, shell.As<IShell>(), threads.As<IThreadOptionProvider>());

            manager.Initialise();
            // Initialise alone does not show the shell. Only login does.
            Assert.DoesNotContain("Show", shell.Calls);

            aggregator.GetEvent<LoggedInEvent>().Publish(new LoggedInEventArgs());
            Assert.Single(shell.Calls, "Show");
            System.GC.KeepAlive(manager);
        }
    }
}
