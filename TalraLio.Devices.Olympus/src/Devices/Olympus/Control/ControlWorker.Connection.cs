using TalraLio.Interop2;

namespace TalraLio.Devices.Olympus.Control
{
	// Connecting the worker to the recorder: listen to the device manager, take a device of this type that
	// is already connected and listen to its buttons; disconnecting undoes it (Disconnect is in ControlWorker.cs:
	// the device manager's Terminate knows the control worker by that file name).
	internal partial class ControlWorker
	{
		public void Connect(IBHCommand pICommand)
		{
			_bhCommand = pICommand;
			_deviceManagerWrapper.OnDeviceNotify += DeviceManager_OnDeviceNotify;

			if (_device == null)
			{
				_device = _deviceManagerWrapper.GetFirstDevice();
				if (_device != null)
				{
					SetupDevice();
				}
			}
		}

		private void SetupDevice()
		{
			_device.add_OnButtonNotify(DeviceOnButtonNotify);
			ResetDevice();
		}

		private void DisconnectDevice()
		{
			_device.remove_OnButtonNotify(DeviceOnButtonNotify);
			_marshal.ReleaseComObject(_device);
			_device = null;
		}
	}
}
