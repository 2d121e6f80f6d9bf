/*
 * Drives DeviceSelectionViewModel with a mocked session, device manager and portable settings
 * service. One connected device that offers both recording and playback is passed to Initialise,
 * which must preselect it for both roles and enable Save. Executing Save must write the device's
 * friendly name into the mocked device configuration and hand that configuration to the device
 * manager exactly once. It must also store false for StopAutomaticDeviceDetection in the local
 * user settings and raise RequestClose.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Client.Module.Devices.Helpers;
using TalraLio.Client.Module.Devices.ViewModel;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using TalraLio.Devices.Detection;
using Xunit;

namespace TalraLio.DevicesModule.Tests
{
    /// <summary>Job 8: device selection dialog and its Save button.</summary>
    public class DeviceSelectionTests
    {
        [Fact]
        public void PluggedInRecorderIsSelectedAndSaveStoresItsName()
        {
            var userSettings = new Mock<IUserSettingsService>();
            var rights = new Mock<IUserRightService>();
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserSettingsService>()).Returns(userSettings.Object);
            session.Setup(s => s.GetService<IUserRightService>()).Returns(rights.Object);

            var deviceSettings = new Mock<IDeviceConfiguration>();
            // SetupAllProperties makes the mocked configuration keep the values assigned to it, so
            // the names Save writes can be read back from deviceSettings.Object afterwards.
            deviceSettings.SetupAllProperties();
            var deviceManager = new Mock<IDeviceManager>();
            deviceManager.Setup(d => d.RetrieveSettings()).Returns(deviceSettings.Object);
            deviceManager.Setup(d => d.GetConnectedDevices()).Returns(new List<DeviceModel>());
            var portableSettings = new Mock<IPortableDeviceConfiguration>();
            portableSettings.SetupAllProperties();
            var portableService = new Mock<IPortableDeviceSettingsService>();
            portableService.Setup(p => p.RetrieveSettings()).Returns(portableSettings.Object);

            var viewModel = new DeviceSelectionViewModel(session.Object, new EventAggregator(),
                Mock.Of<IThreadOptionProvider>(), deviceManager.Object, portableService.Object,
                Mock.Of<IInteractionRequestService>(), new WaitEventProvider());
            var closed = false;
            viewModel.RequestClose += () => closed = true;

            // The Audio capability with both the Recording and Playback flags set makes this one
            // device a candidate for both selections that are asserted after Initialise.
            var speechMike = new DeviceModel
            {
                Id = "usb-0911-0c1c",
                FriendlyName = "SpeechMike Premium",
                Connected = true,
                Capabilities = Capabilities.Audio,
                AudioType = AudioDeviceType.Recording | AudioDeviceType.Playback,
            };
            viewModel.Initialise(new List<DeviceModel> { speechMike }, true);

            // Assert.Same checks identity, not equality, so the view model must keep the very
            // instance it was given rather than a copy or a lookup result.
            Assert.Same(speechMike, viewModel.SelectedRecordingDevice);
            Assert.Same(speechMike, viewModel.SelectedPlaybackDevice);
            Assert.True(viewModel.SaveCommand.CanExecute(null));

            viewModel.SaveCommand.Execute(null);

            Assert.Equal("SpeechMike Premium", deviceSettings.Object.SelectedRecordingDevice);
            Assert.Equal("SpeechMike Premium", deviceSettings.Object.SelectedPlaybackDevice);
            // Times.Once checks that UpdateSettings received this same configuration instance
            // exactly once, so a save that called it twice, or passed another object, fails here.
            deviceManager.Verify(d => d.UpdateSettings(deviceSettings.Object), Times.Once);
            userSettings.Verify(u => u.SetLocalSetting("StopAutomaticDeviceDetection", false), Times.Once);
            Assert.True(closed);
        }
    }
}
