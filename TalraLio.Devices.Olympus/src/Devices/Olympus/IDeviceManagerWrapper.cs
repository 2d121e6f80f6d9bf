/*
 * Wraps a device manager: OnDeviceNotify reports an event with a device handle, devices are
 * fetched by handle or as the first one, insert and record LEDs are set, and Terminate gets the
 * caller's source path automatically through CallerFilePath.
 */
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus
{
    public interface IDeviceManagerWrapper
    {
        event IOADeviceEvent_OnDeviceNotifyEventHandler OnDeviceNotify;

        uint DeviceCount { get; }
        OADevice GetDevice(uint hDevice);
        OADevice GetFirstDevice();
        void SetInsertLEDOnDevice(OADevice device, bool isInsert);
        void SetRecordLEDOnDevice(OADevice device, bool isRecording, bool isInsert);
        void Terminate([System.Runtime.CompilerServices.CallerFilePath] string filePath = "");
    }
}
