using System;
using System.Collections.Generic;

namespace TalraLio.Devices.Detection.Interfaces
{
    /// <summary>
    /// Finds the dictation devices attached to the machine and tells a callback when their connection
    /// changes (created by 060's DevicesProvider through its ProgId, started by the client's DeviceManager).
    /// </summary>
    public interface IDeviceDetection
    {
        void Initialise(IDeviceDetectionCallback callback);

        void Start();

        IDevices FindConnectedDevices();
    }

    public interface IDeviceDetectionCallback
    {
        void DeviceConnectionChanged(IDevices devices);
    }

    /// <summary>The audio endpoints and the TalraLio control/sync devices found in one pass.</summary>
    public interface IDevices
    {
        IList<IAudioDevice> AudioDevices { get; }

        IList<IDevice> TalraLioDevices { get; }
    }

    /// <summary>A TalraLio control or sync device (members: as the client's DeviceManager reads them).</summary>
    public interface IDevice
    {
        Capabilities Capabilities { get; }

        string VendorId { get; }

        string ProductId { get; }

        string DisplayName { get; }

        string AudioDisplayName { get; }

        Guid ControlDriver { get; }

        Guid SyncDriver { get; }

        string ControlDeviceSpecificInfo { get; }

        bool IsDefaultDevice { get; }

        bool Connected { get; }
    }

    /// <summary>An audio endpoint (members: as the client's DeviceManager reads them).</summary>
    public interface IAudioDevice
    {
        string Id { get; }

        AudioDeviceType Type { get; }

        string FriendlyName { get; }

        string DeviceName { get; }
    }
}
