using System.Collections.Generic;
using System.Runtime.InteropServices;
using TalraLio.Devices.Detection.Interfaces;

namespace TalraLio.Devices.Detection
{
    /// <summary>
    /// Stand-in for the detection component (ProgId TalraLio.Devices.Detection.DeviceDetection), which is not in
    /// the repository: it has no device enumeration layer, so it reports no devices and never calls back.
    /// </summary>
    [ComVisible(true)]
    [ProgId("TalraLio.Devices.Detection.DeviceDetection")]
    public class DeviceDetection : IDeviceDetection
    {
        private readonly object _lock = new object();
        private IDeviceDetectionCallback _callback;
        private bool _started;

        public void Initialise(IDeviceDetectionCallback callback)
        {
            lock (_lock)
            {
                _callback = callback;
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
            }
        }

        public IDevices FindConnectedDevices()
        {
            return new Devices(new List<IAudioDevice>(), new List<IDevice>());
        }

        private class Devices : IDevices
        {
            public Devices(IList<IAudioDevice> audioDevices, IList<IDevice> talraLioDevices)
            {
                AudioDevices = audioDevices;
                TalraLioDevices = talraLioDevices;
            }

            public IList<IAudioDevice> AudioDevices { get; }

            public IList<IDevice> TalraLioDevices { get; }
        }
    }
}
