// Stand-in for the Philips SpeechMike SDK's control class and the devices behind it (PIA.SpMikeCtrl).
// A SpeechMikeControlClass that is initialised and active receives the events of the devices plugged into
// SpeechMikeHardware; LEDs and barcode modes are kept per device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PIA.SpMikeCtrl
{
    /// <summary>The SpeechMikes attached to this machine (none unless a caller plugs one in).</summary>
    public static class SpeechMikeHardware
    {
        private static readonly object _lock = new object();
        private static readonly List<SpeechMikeDevice> _devices = new List<SpeechMikeDevice>();
        private static readonly List<SpeechMikeControlClass> _controls = new List<SpeechMikeControlClass>();

        public static IList<SpeechMikeDevice> Devices
        {
            get { lock (_lock) { return _devices.ToList(); } }
        }

        public static SpeechMikeDevice PlugIn(int instanceId)
        {
            var device = new SpeechMikeDevice(instanceId);
            SpeechMikeControlClass[] controls;
            lock (_lock)
            {
                _devices.Add(device);
                controls = _controls.ToArray();
            }
            foreach (var control in controls)
            {
                control.RaiseDeviceConnected(instanceId);
            }
            return device;
        }

        public static void Unplug(SpeechMikeDevice device)
        {
            SpeechMikeControlClass[] controls;
            lock (_lock)
            {
                if (!_devices.Remove(device))
                {
                    return;
                }
                controls = _controls.ToArray();
            }
            foreach (var control in controls)
            {
                control.RaiseDeviceDisconnected(device.InstanceID);
            }
        }

        /// <summary>A button of a plugged-in device changed: every active control reports it.</summary>
        public static void Press(SpeechMikeDevice device, spmControlDeviceEvent buttonEvent)
        {
            SpeechMikeControlClass[] controls;
            lock (_lock)
            {
                if (!_devices.Contains(device))
                {
                    throw new InvalidOperationException("The device is not plugged in.");
                }
                controls = _controls.ToArray();
            }
            foreach (var control in controls)
            {
                control.RaiseButton(device.InstanceID, buttonEvent);
            }
        }

        internal static SpeechMikeDevice Find(int instanceId)
        {
            lock (_lock) { return _devices.FirstOrDefault(d => d.InstanceID == instanceId); }
        }

        internal static SpeechMikeDevice At(int index)
        {
            lock (_lock) { return index >= 0 && index < _devices.Count ? _devices[index] : null; }
        }

        internal static void Attach(SpeechMikeControlClass control)
        {
            lock (_lock) { if (!_controls.Contains(control)) _controls.Add(control); }
        }

        internal static void Detach(SpeechMikeControlClass control)
        {
            lock (_lock) { _controls.Remove(control); }
        }
    }

    public class SpeechMikeDevice : ISpmDeviceInfo
    {
        private readonly Dictionary<Tuple<int, spmLEDColor>, spmLEDState> _leds = new Dictionary<Tuple<int, spmLEDColor>, spmLEDState>();

        internal SpeechMikeDevice(int instanceId)
        {
            InstanceID = instanceId;
        }

        public int InstanceID { get; }

        public spmBarcodeMode BarcodeMode { get; internal set; } = spmBarcodeMode.spmBARCODE_MODE_ENABLED;

        public spmLEDState GetLED(int ledIndex, spmLEDColor color)
        {
            lock (_leds)
            {
                return _leds.TryGetValue(Tuple.Create(ledIndex, color), out var state) ? state : spmLEDState.spmLEDSTATE_OFF;
            }
        }

        internal void SetLED(int ledIndex, spmLEDColor color, spmLEDState state)
        {
            lock (_leds) { _leds[Tuple.Create(ledIndex, color)] = state; }
        }
    }

    public class SpeechMikeControlClass : ISpeechMikeControl, _DSpeechMikeControlEvents_Event
    {
        private bool _initialized;
        private bool _active;

        public event _DSpeechMikeControlEvents_SPMEventButtonEventHandler SPMEventButton;
        public event _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler SPMEventDeviceConnected;
        public event _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler SPMEventDeviceDisconnected;
        public event _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler SPMEventWirelessStatusChanged;

        public void Initialize()
        {
            _initialized = true;
        }

        public void Deinitialize()
        {
            Deactivate();
            _initialized = false;
        }

        public void Activate()
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("The SpeechMike control is not initialised.");
            }
            _active = true;
            SpeechMikeHardware.Attach(this);
        }

        public void Deactivate()
        {
            _active = false;
            SpeechMikeHardware.Detach(this);
        }

        public ISpmDeviceInfo get_DeviceInfo(int index)
        {
            return SpeechMikeHardware.At(index);
        }

        public void set_BarcodeMode(int deviceId, spmBarcodeMode mode)
        {
            Device(deviceId).BarcodeMode = mode;
        }

        public spmBarcodeMode get_BarcodeMode(int deviceId)
        {
            return Device(deviceId).BarcodeMode;
        }

        public void SetLED(int deviceId, int ledIndex, spmLEDColor color, spmLEDState state)
        {
            Device(deviceId).SetLED(ledIndex, color, state);
        }

        public spmLEDState GetLED(int deviceId, int ledIndex, spmLEDColor color)
        {
            return Device(deviceId).GetLED(ledIndex, color);
        }

        private static SpeechMikeDevice Device(int deviceId)
        {
            return SpeechMikeHardware.Find(deviceId) ?? throw new ArgumentException("No SpeechMike with id " + deviceId + " is connected.");
        }

        internal void RaiseButton(int deviceId, spmControlDeviceEvent buttonEvent)
        {
            if (_active) SPMEventButton?.Invoke(deviceId, buttonEvent);
        }

        internal void RaiseDeviceConnected(int deviceId)
        {
            if (_active) SPMEventDeviceConnected?.Invoke(deviceId);
        }

        internal void RaiseDeviceDisconnected(int deviceId)
        {
            if (_active) SPMEventDeviceDisconnected?.Invoke(deviceId);
        }
    }
}
