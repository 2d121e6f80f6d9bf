/*
 * Contract for a device manager that also acts as a device settings service, covering startup,
 * listing connected devices, driver lookup by id and control-device assignment per configuration.
 */
namespace TalraLio.Client.Devices.Interfaces
{
	using System;
	using System.Collections.Generic;

	using TalraLio.Client.Devices.Models;
	using TalraLio.Devices.Configuration.Services;
	using TalraLio.Devices.Shared;

	public interface IDeviceManager : IDeviceSettingsService
	{
		void Initialise();
		IList<DeviceModel> GetConnectedDevices();
		IDeviceDriver GetDriver(Guid driverId);
		void ReleaseDriver(IDeviceDriver driver);
		void SetControlDevice(TalraLio.Devices.Configuration.Model.IDeviceConfiguration configuration, ControlDevice controlDevice);

		/// <summary>
		/// The nullable Guid lets an implementation report that no id applies.
		/// </summary>
		Guid? GetHIDSpecificDevice(TalraLio.Devices.Configuration.Model.IDeviceConfiguration configuration);
	}
}
