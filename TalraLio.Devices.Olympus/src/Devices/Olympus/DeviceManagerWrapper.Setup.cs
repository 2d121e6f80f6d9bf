using TalraLio.Core.Wrappers;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus;

// The wrapper's set-up (the shared manager is created by the first wrapper and each wrapper listens to it)
// and the LED calls the control worker makes.
internal partial class DeviceManagerWrapper
{
    internal DeviceManagerWrapper(DeviceType deviceType, bool isSyncDriver, IMarshal marshal)
    {
        _deviceType = deviceType;
        _marshal = marshal;

        lock (_lock)
        {
            if (isSyncDriver)
            {
                _isSyncDriverConnected = true;
            }

            _instance ??= new OADeviceManager();
            _instance.OnDeviceNotify += InstanceOnOnDeviceNotify;
        }
    }

    public void SetInsertLEDOnDevice(OADevice device, bool isInsert)
    {
        lock (_lock)
        {
            if (IsDeviceConnected(device) && device.DeviceType == oaDeviceType.OA_DEVICE_RM)
            {
                var rmDevice = (IOARmDevice2)device;
                rmDevice.SetLED(oaRmLEDColor.OA_RMLEDCOLOR_INSERT_RED, isInsert ? oaRmLEDMode.OA_RM_LEDMODE_ON : oaRmLEDMode.OA_RM_LEDMODE_OFF);
            }
        }
    }

    public void SetRecordLEDOnDevice(OADevice device, bool isRecording, bool isInsert)
    {
        lock (_lock)
        {
            if (IsDeviceConnected(device) && device.DeviceType == oaDeviceType.OA_DEVICE_RM)
            {
                var rmDevice = (IOARmDevice2)device;
                // Recording lights red, recording in insert mode green; off switches both off.
                rmDevice.SetLED(oaRmLEDColor.OA_RMLEDCOLOR_REC_RED, isRecording && !isInsert ? oaRmLEDMode.OA_RM_LEDMODE_ON : oaRmLEDMode.OA_RM_LEDMODE_OFF);
                rmDevice.SetLED(oaRmLEDColor.OA_RMLEDCOLOR_REC_GREEN, isRecording && isInsert ? oaRmLEDMode.OA_RM_LEDMODE_ON : oaRmLEDMode.OA_RM_LEDMODE_OFF);
            }
        }
    }
}
