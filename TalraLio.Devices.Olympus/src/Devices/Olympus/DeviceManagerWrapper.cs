/*
 * Wraps a single static device manager that all instances share, and filters devices by the
 * DeviceType each wrapper was built for. Access to the shared manager goes through one static
 * lock. For the RecMic type, each matching device is switched to command-driven LED control before
 * it is returned. Terminate shuts down the shared manager for every instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using TalraLio.Core.Wrappers;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus;

[ExcludeFromCodeCoverage]
internal partial class DeviceManagerWrapper : IDeviceManagerWrapper
{
    private static readonly object _lock = new();
    private static OADeviceManager _instance;
    private static bool _isSyncDriverConnected;
    private readonly DeviceType _deviceType;
    private readonly IMarshal _marshal;

    public event IOADeviceEvent_OnDeviceNotifyEventHandler OnDeviceNotify;

    /// <summary>
    /// A connect event is forwarded only when the new device's type matches this wrapper's type. A
    /// disconnect event is always forwarded. Subscribers receive only the handle, so the device
    /// object is released before the event is raised.
    /// </summary>
    private void InstanceOnOnDeviceNotify(oaDeviceEvent deviceEvent, uint hDevice)
    {
        switch (deviceEvent)
        {
            case oaDeviceEvent.OA_EVENT_DEVICE_CONNECT:
                var device = _instance.GetDevice(hDevice);
                if (_deviceType == DeviceType.DVR && device.DeviceType == oaDeviceType.OA_DEVICE_DVR
                    || _deviceType == DeviceType.RecMic && device.DeviceType == oaDeviceType.OA_DEVICE_RM)
                {
                    _marshal.ReleaseComObject(device);
                    OnDeviceNotify?.Invoke(deviceEvent, hDevice);
                }

                break;
            case oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT:
                OnDeviceNotify?.Invoke(deviceEvent, hDevice);
                break;
        }
    }

    public uint DeviceCount
    {
        get
        {
            lock (_lock)
            {
                return _instance.DeviceCount;
            }
        }
    }

    public OADevice GetDevice(uint hDevice)
    {
        lock (_lock)
        {
            var device = _instance.GetDevice(hDevice);
            if (_deviceType == DeviceType.RecMic && device.DeviceType == oaDeviceType.OA_DEVICE_RM)
            {
                SetUpRecMicLED(device);
            }

            return device;
        }
    }

    public OADevice GetFirstDevice()
    {
        // Scans index 0 up to DeviceCount-1, returns the first device of the matching type and
        // releases each one skipped. For example, a DVR wrapper with an RM device at 0 and a DVR
        // at 1 releases the first and returns the second. It returns null when no device matches.
        lock (_lock)
        {
            var handles = _instance.DeviceCount;
            for (uint ii = 0; ii < handles; ii++)
            {
                var device = _instance.GetDeviceByIndex(ii);
                if (_deviceType == DeviceType.RecMic && device.DeviceType == oaDeviceType.OA_DEVICE_RM)
                {
                    SetUpRecMicLED(device);
                    return device;
                }

                if (_deviceType == DeviceType.DVR && device.DeviceType == oaDeviceType.OA_DEVICE_DVR)
                {
                    return device;
                }

                _marshal.ReleaseComObject(device);
            }

            return null;
        }
    }

    private static bool IsDeviceConnected(IOADevice device)
    {
        return device != null && device.State != oaDeviceState.OA_DEVICESTATE_DISCONNECT;
    }

    private void SetUpRecMicLED(OADevice device)
    {
        var rmDevice = (IOARmDevice2)device;
        rmDevice.LEDControlMode = oaLEDControlMode.OA_LEDCONTROL_COMMAND;
    }

    public void Terminate([CallerFilePath] string filePath = "")
    {
        // CallerFilePath supplies the caller's source path. A call from a file named ControlWorker
        // leaves the shared manager running while the sync-driver flag is set.
        if (Path.GetFileNameWithoutExtension(filePath) == "ControlWorker" && _isSyncDriverConnected)
        {
            return;
        }

        lock (_lock)
        {
            _instance.Terminate();
            _instance = null;
        }
    }
}
