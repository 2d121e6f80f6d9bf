// Stand-in for the Olympus SoltaRel server's view of the machine: the Olympus recorders (DVRs, RecMics)
// attached to it. None is attached unless a caller connects one; connecting and disconnecting notify every
// live OADeviceManager, as the real server does when a recorder is plugged in or out.
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Interop2.SoltaRel
{
    public static class OlympusHardware
    {
        private static readonly object _lock = new object();
        private static readonly List<OlympusRecorder> _recorders = new List<OlympusRecorder>();
        private static readonly List<OADeviceManager> _managers = new List<OADeviceManager>();
        private static uint _nextHandle = 1;

        public static void Connect(OlympusRecorder recorder)
        {
            OADeviceManager[] managers;
            lock (_lock)
            {
                if (_recorders.Contains(recorder))
                {
                    return;
                }
                recorder.Handle = _nextHandle++;
                recorder.State = oaDeviceState.OA_DEVICESTATE_CONNECT_LOCAL;
                _recorders.Add(recorder);
                managers = _managers.ToArray();
            }
            foreach (var manager in managers)
            {
                manager.RaiseDeviceNotify(oaDeviceEvent.OA_EVENT_DEVICE_CONNECT, recorder.Handle);
            }
        }

        public static void Disconnect(OlympusRecorder recorder)
        {
            OADeviceManager[] managers;
            lock (_lock)
            {
                if (!_recorders.Remove(recorder))
                {
                    return;
                }
                recorder.State = oaDeviceState.OA_DEVICESTATE_DISCONNECT;
                managers = _managers.ToArray();
            }
            foreach (var manager in managers)
            {
                manager.RaiseDeviceNotify(oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT, recorder.Handle);
            }
        }

        internal static IList<OlympusRecorder> Recorders
        {
            get { lock (_lock) { return _recorders.ToList(); } }
        }

        internal static OlympusFile FindFile(string fileFullPath)
        {
            return Recorders.SelectMany(r => r.AllFiles).FirstOrDefault(f => f.FileFullPath == fileFullPath);
        }

        internal static void Attach(OADeviceManager manager)
        {
            lock (_lock) { _managers.Add(manager); }
        }

        internal static void Detach(OADeviceManager manager)
        {
            lock (_lock) { _managers.Remove(manager); }
        }
    }
}
