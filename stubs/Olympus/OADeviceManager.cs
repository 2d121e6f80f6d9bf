// Stand-in for the Olympus SoltaRel server's device manager: counts and hands out the connected recorders
// (OlympusHardware) and reports their connection changes.
using System;
using System.Linq;

namespace TalraLio.Interop2.SoltaRel
{
    public class OADeviceManager : IOADeviceEvent_Event
    {
        private bool _terminated;

        public OADeviceManager()
        {
            OlympusHardware.Attach(this);
        }

        public event IOADeviceEvent_OnDeviceNotifyEventHandler OnDeviceNotify;

        public uint DeviceCount => (uint)OlympusHardware.Recorders.Count;

        public OADevice GetDevice(uint hDevice)
        {
            return OlympusHardware.Recorders.FirstOrDefault(r => r.Handle == hDevice)
                   ?? throw new ArgumentException("No connected device has handle " + hDevice + ".", nameof(hDevice));
        }

        public OADevice GetDeviceByIndex(uint index)
        {
            var recorders = OlympusHardware.Recorders;
            if (index >= recorders.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return recorders[(int)index];
        }

        public void Terminate()
        {
            _terminated = true;
            OlympusHardware.Detach(this);
        }

        void IOADeviceEvent_Event.add_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate)
        {
            OnDeviceNotify += pDelegate;
        }

        void IOADeviceEvent_Event.remove_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate)
        {
            OnDeviceNotify -= pDelegate;
        }

        internal void RaiseDeviceNotify(oaDeviceEvent deviceEvent, uint hDevice)
        {
            if (_terminated || OnDeviceNotify == null)
            {
                return;
            }

            // Like a COM event source, the server calls every sink and a sink's failure stays with the sink.
            foreach (IOADeviceEvent_OnDeviceNotifyEventHandler sink in OnDeviceNotify.GetInvocationList())
            {
                try
                {
                    sink(deviceEvent, hDevice);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
