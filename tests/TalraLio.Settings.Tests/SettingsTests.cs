/*
 * Tests the settings module's view models with Moq mocks and a real Prism EventAggregator. A view
 * model reads its values when SettingsOpenedEvent is published; its SaveCommand writes them
 * through the mocked service and can fill in the SaveSettingsEventArgs it gets. SessionWith wraps
 * one mocked service in a mocked ISession, so the view model under test reaches only that service.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Module.Settings.View;
using TalraLio.Client.Module.Settings.ViewModel;
using TalraLio.Client.Services.Common;
using Xunit;

namespace TalraLio.Settings.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Only GetService&lt;T&gt; is set up; GetService for any other type gets Moq's default
        /// value.
        /// </summary>
        private static Mock<ISession> SessionWith<T>(Mock<T> service) where T : class, IClientService
        {
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<T>()).Returns(service.Object);
            return session;
        }

        // Job 9: opening the settings reads the hub window preferences, a change makes the page savable,
        // saving writes both local settings and leaves the page unmodified.
        [Fact]
        public void HubWindowPreferences_AreReadOnOpenAndWrittenOnSave()
        {
            var settings = new Mock<IUserSettingsService>();
            settings.Setup(s => s.GetLocalSetting<bool>("HideHubOnMinimise")).Returns(true);
            settings.Setup(s => s.GetLocalSetting<bool>("MinimiseHubOnStartup")).Returns(false);
            var events = new EventAggregator();
            var vm = new ShellPreferencesViewModel(SessionWith(settings).Object, events);
            var args = new SaveSettingsEventArgs();

            // The values are checked only after this event, which is what loads them.
            events.GetEvent<SettingsOpenedEvent>().Publish(new SettingsOpenedEventArgs());

            Assert.True(vm.IsHideHubOnMinimiseEnabled);
            Assert.False(vm.IsMinimiseHubOnStartupEnabled);
            // Nothing has changed since the values were read, so the page cannot be saved yet.
            Assert.False(vm.SaveCommand.CanExecute(args));

            vm.IsMinimiseHubOnStartupEnabled = true;
            Assert.True(vm.SaveCommand.CanExecute(args));
            vm.SaveCommand.Execute(args);

            // HideHubOnMinimise is written back even though it did not change, so saving writes
            // both settings.
            settings.Verify(s => s.SetLocalSetting("HideHubOnMinimise", true));
            settings.Verify(s => s.SetLocalSetting("MinimiseHubOnStartup", true));
            Assert.False(vm.SaveCommand.CanExecute(args));
        }

        [Fact]
        public void ClosingWithUnsavedChanges_IsCancelled()
        {
            // No setups: the loose mock answers any settings read with its default, and no open
            // event is published.
            var settings = new Mock<IUserSettingsService>();
            var vm = new ShellPreferencesViewModel(SessionWith(settings).Object, new EventAggregator());

            vm.IsHideHubOnMinimiseEnabled = true;
            var close = new CancelEventArgs();
            vm.CloseCommand.Execute(close);

            // Closing with an unsaved change sets Cancel, and the check below shows that nothing
            // was written on the way.
            Assert.True(close.Cancel);
            settings.Verify(s => s.SetLocalSetting(It.IsAny<string>(), It.IsAny<bool>()), Times.Never);
        }

        [Fact]
        public void LanguagePreferences_StoredCultureMapsToSupportedOne_AndSavingAskForRestart()
        {
            // fr-BE is stored; the test expects the view model to select fr-FR, a supported
            // culture, in its place.
            var config = new UserConfigSettings { Culture = "fr-BE" };
            var users = new Mock<IUserService>();
            users.Setup(u => u.GetUserConfigSettings()).Returns(config);
            var events = new EventAggregator();
            var vm = new LanguagePreferencesViewModel(SessionWith(users).Object, events, new ClientLanguageUtilities());

            events.GetEvent<SettingsOpenedEvent>().Publish(new SettingsOpenedEventArgs());
            Assert.False(vm.UseWindowsDisplayLanguage);
            Assert.Equal("fr-FR", vm.SelectedDisplayLanguage.Name);

            vm.UseWindowsDisplayLanguage = true;
            var args = new SaveSettingsEventArgs();
            vm.SaveCommand.Execute(args);

            // Choosing the Windows display language is saved as an empty culture string, and the
            // args ask for a restart.
            users.Verify(u => u.SetUserConfigSettings(It.Is<UserConfigSettings>(c => c.Culture == string.Empty)));
            Assert.True(args.DisplayRestartNotification);
        }

        [Fact]
        public void About_OpensOnlyAbsoluteUris_AndShowsTheApiHost()
        {
            var config = new Mock<IConfigEditor>();
            config.Setup(c => c.GetAppSetting("ApiGatewayBaseAddress")).Returns("http://localhost:5080/api/");
            var processes = new Mock<IProcessHelper>();
            var vm = new AboutViewModel(Mock.Of<IClientApplication>(), Mock.Of<IDateTimeWrapper>(), config.Object, processes.Object);

            vm.OpenUriCommand.Execute("support/page");
            // A relative address starts no process.
            processes.Verify(p => p.Start(It.IsAny<ProcessStartInfo>()), Times.Never);

            vm.OpenUriCommand.Execute("http://localhost:5080/support");
            // An absolute address is started through shell execute, with the address as the file
            // name.
            processes.Verify(p => p.Start(It.Is<ProcessStartInfo>(i => i.UseShellExecute && i.FileName == "http://localhost:5080/support")));
            // The host name is taken from the configured ApiGatewayBaseAddress setting.
            Assert.Equal("localhost", vm.ApiHostName);
        }

        [Fact]
        public void SettingsButton_FollowsTheSettingsFeatureFlag_AndRaisesThePopup()
        {
            var events = new EventAggregator();
            var vm = new SettingsToolbarViewModel(events, Mock.Of<ISettingsShell>());
            string title = null;
            vm.SettingsPopupRequest.Raised += (s, e) => title = e.Context.Title as string;

            events.GetEvent<DisableClientFeatureEvent>().Publish(new DisableClientFeatureEventArgs { Features = DisableFeatureFlags.Settings | DisableFeatureFlags.Task });
            // The flags include Settings, so the command is disabled.
            Assert.False(vm.OpenSettingsCommand.CanExecute(null));

            events.GetEvent<DisableClientFeatureEvent>().Publish(new DisableClientFeatureEventArgs { Features = DisableFeatureFlags.Task });
            // A later event without the Settings flag enables it again, so the latest event
            // decides.
            Assert.True(vm.OpenSettingsCommand.CanExecute(null));
            vm.OpenSettingsCommand.Execute(null);
            Assert.Equal("Settings", title);
        }
    }
}
