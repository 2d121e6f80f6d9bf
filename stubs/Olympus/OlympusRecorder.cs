// Stand-in for an Olympus recorder as the SoltaRel server presents it: a DVR (media with folders of audio
// files, capabilities) or a RecMic (LEDs), with buttons. A caller sets up its media and files and presses
// its buttons; the recorder serves them through the SoltaRel interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.SoltaRel
{
    [ComVisible(true)]
    public class OlympusRecorder : OADevice, IOADvrDevice, IOADvrCapabilities, IOARmDevice2
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        private readonly object _lock = new object();
        private readonly Dictionary<oaMediaType, string> _mediaRoots = new Dictionary<oaMediaType, string>();
        private readonly Dictionary<oaDeviceFolder, string> _folderNames = new Dictionary<oaDeviceFolder, string>();
        private readonly Dictionary<Tuple<oaMediaType, oaDeviceFolder>, List<OlympusFile>> _files = new Dictionary<Tuple<oaMediaType, oaDeviceFolder>, List<OlympusFile>>();
        private readonly Dictionary<oaRmLEDColor, oaRmLEDMode> _leds = new Dictionary<oaRmLEDColor, oaRmLEDMode>();

        private IOAButtonEvent_OnButtonNotifyEventHandler _onButtonNotify;
        private IOAButtonEvent_OnMotionNotifyEventHandler _onMotionNotify;
        private IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler _onDeviceSettingsChangedNotify;

        public OlympusRecorder(oaDeviceType deviceType, oaButtonType buttonType = oaButtonType.OA_BUTTONTYPE_PUSH, ushort folderCount = 5)
        {
            DeviceType = deviceType;
            ButtonType = buttonType;
            FolderCount = folderCount;
            State = oaDeviceState.OA_DEVICESTATE_DISCONNECT;
            foreach (oaDeviceFolder folder in Enum.GetValues(typeof(oaDeviceFolder)))
            {
                _folderNames[folder] = "Folder " + folder.ToString().Substring(folder.ToString().Length - 1);
            }
        }

        public uint Handle { get; internal set; }
        public oaDeviceType DeviceType { get; }
        public oaButtonType ButtonType { get; }
        public oaDeviceState State { get; internal set; }
        public ushort FolderCount { get; }

        /// <summary>Gives the recorder a medium whose files live under rootDirectory (its "drive").</summary>
        public void AddMedia(oaMediaType mediaType, string rootDirectory)
        {
            lock (_lock) { _mediaRoots[mediaType] = rootDirectory; }
        }

        /// <summary>Places a file in a folder of a medium.</summary>
        public void AddFile(oaMediaType mediaType, oaDeviceFolder folder, OlympusFile file)
        {
            lock (_lock)
            {
                if (!_mediaRoots.ContainsKey(mediaType))
                {
                    throw new InvalidOperationException("The recorder has no medium " + mediaType + ".");
                }
                var key = Tuple.Create(mediaType, folder);
                if (!_files.TryGetValue(key, out var list))
                {
                    _files[key] = list = new List<OlympusFile>();
                }
                list.Add(file);
            }
        }

        internal IEnumerable<OlympusFile> AllFiles
        {
            get { lock (_lock) { return _files.Values.SelectMany(f => f).ToList(); } }
        }

        // IOADvrDevice
        public void QueryDvrFunctionInterface(ref Guid riid, out IntPtr ppObject)
        {
            if (riid == typeof(IOADvrCapabilities).GUID && DeviceType == oaDeviceType.OA_DEVICE_DVR)
            {
                ppObject = Marshal.GetIUnknownForObject(this);
                return;
            }
            ppObject = IntPtr.Zero;
            throw new COMException("The recorder has no such function interface.", E_NOINTERFACE);
        }

        public OAEnumDvrFile GetFileList(oaMediaType mediaType, oaDeviceFolder DeviceFolder)
        {
            lock (_lock)
            {
                _files.TryGetValue(Tuple.Create(mediaType, DeviceFolder), out var list);
                return new OlympusFileList(list ?? new List<OlympusFile>());
            }
        }

        public string this[oaMediaType mediaType]
        {
            get { lock (_lock) { return _mediaRoots.TryGetValue(mediaType, out var root) ? root : string.Empty; } }
        }

        public string get_FolderName(oaDeviceFolder DeviceFolder)
        {
            lock (_lock) { return _folderNames[DeviceFolder]; }
        }

        public void set_FolderName(oaDeviceFolder DeviceFolder, string pVal)
        {
            lock (_lock) { _folderNames[DeviceFolder] = pVal; }
        }

        // IOADvrCapabilities
        public oaMediaType Menu_General_MediaTypes_Supported
        {
            get { lock (_lock) { return _mediaRoots.Keys.Aggregate((oaMediaType)0, (all, m) => all | m); } }
        }

        public ushort Advanced_FolderPropertyList_FolderCount => FolderCount;

        // IOARmDevice2
        public oaLEDControlMode LEDControlMode { get; set; } = oaLEDControlMode.OA_LEDCONTROL_DEVICE;

        public void SetLED(oaRmLEDColor color, oaRmLEDMode mode)
        {
            if (DeviceType != oaDeviceType.OA_DEVICE_RM)
            {
                throw new COMException("Only a RecMic has LEDs to set.", E_NOINTERFACE);
            }
            if (LEDControlMode != oaLEDControlMode.OA_LEDCONTROL_COMMAND)
            {
                throw new InvalidOperationException("The LEDs are under the device's control.");
            }
            lock (_lock) { _leds[color] = mode; }
        }

        public oaRmLEDMode GetLED(oaRmLEDColor color)
        {
            lock (_lock) { return _leds.TryGetValue(color, out var mode) ? mode : oaRmLEDMode.OA_RM_LEDMODE_OFF; }
        }

        // Buttons
        public void Press(oaButtonID buttonId, oaFunctionID functionId, oaButtonEvent buttonEvent)
        {
            if (_onButtonNotify == null)
            {
                return;
            }

            // Like a COM event source, the recorder calls every sink and a sink's failure stays with the sink.
            foreach (IOAButtonEvent_OnButtonNotifyEventHandler sink in _onButtonNotify.GetInvocationList())
            {
                try
                {
                    sink(buttonId, functionId, buttonEvent);
                }
                catch (Exception)
                {
                }
            }
        }

        public void add_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate) { _onButtonNotify += pDelegate; }
        public void remove_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate) { _onButtonNotify -= pDelegate; }
        public void add_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate) { _onMotionNotify += pDelegate; }
        public void remove_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate) { _onMotionNotify -= pDelegate; }
        public void add_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate) { _onDeviceSettingsChangedNotify += pDelegate; }
        public void remove_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate) { _onDeviceSettingsChangedNotify -= pDelegate; }
    }
}
