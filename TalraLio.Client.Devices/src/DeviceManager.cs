/*
 * Turns raw detection results into DeviceModel lists and publishes them as Prism events, and can
 * keep a cache of connected devices. The constructor starts a task that creates a dispatcher.
 * Initialise registers this object as the detection callback, so each later change batch reaches
 * DeviceConnectionChanged and is posted to that dispatcher. There OnDevicesChanged builds models,
 * updates the cache and publishes a detected or removed event. GetDeviceModels pairs audio
 * endpoints with TalraLio devices through IDeviceMatcher and shapes their control devices. The HID
 * control driver gets extra handling: its selected model GUID is written into, and read back from,
 * an XML settings string kept in the device configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices.Events;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Core;
using TalraLio.Devices.Configuration;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using TalraLio.Devices.Detection;
using TalraLio.Devices.Detection.Interfaces;
using TalraLio.Devices.Shared;
using Microsoft.Practices.Prism.PubSubEvents;
using Detection = TalraLio.Devices.Detection;

namespace TalraLio.Client.Devices
{
    /// <summary>
    /// Acts as the device manager and forwards settings calls to the provider's settings service.
    /// It also receives detection callbacks once Initialise hands it to the detector.
    /// </summary>
    public class DeviceManager : IDeviceManager, IDeviceSettingsService, IDeviceDetectionCallback
    {
        /// <summary>
        /// Read once in the constructor with a default of false. When true, connected devices are
        /// kept in _devices instead of being rescanned on each GetConnectedDevices call.
        /// </summary>
        public const string UseDeviceCacheAppSetting = "UseDeviceCache";
        /// <summary>
        /// The same key is used in IDeviceConfiguration.ControlDeviceSettings and in the dictionary
        /// a driver fills in PopulateControlSettings.
        /// </summary>
        public const string ControlDeviceSettingsKey = "ControlDeviceSpecificInfo";

        /// <summary>
        /// Compared against ControlDevice.DriverID, and against SelectedControlDevice in "B"
        /// format, to decide when the selected-model XML handling applies.
        /// </summary>
        public static readonly Guid HIDControlDeviceID = new Guid("69216D20-2715-3E5A-BA19-D83B73A4A25E");


        private readonly IDeviceDetection _deviceDetection;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IPortableDeviceSettingsService _portableDeviceSettingsService;
        private readonly IDeviceMatcher _deviceMatcher;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerService _loggerService;
        private readonly IMarshalUtilities _marshaller;
        /// <summary>
        /// Set by Initialise. GetConnectedDevices throws while it is false.
        /// </summary>
        private bool _initialised;
        private readonly bool _useDeviceCache;
        private readonly object _lock = new object();
        private readonly IDispatcherProvider _dispatcherProvider;
        /// <summary>
        /// Assigned on the task started in the constructor, so it is null until that task runs.
        /// OnShutdown allows for null.
        /// </summary>
        private IDispatcher _dispatcher;
        /// <summary>
        /// Cache keyed by DeviceModel.Id and guarded by _lock. It is created only when
        /// _useDeviceCache is true, and every method that touches it checks _useDeviceCache first,
        /// so the null field is never read.
        /// </summary>
        private readonly Dictionary<string, DeviceModel> _devices;

        /// <summary>
        /// Every dependency is checked before anything is stored, so a null argument throws before
        /// the shutdown subscription or the dispatcher task exists.
        /// </summary>
        public DeviceManager(IEventAggregator eventAggregator, IDevicesProvider devicesProvider, IPortableDeviceSettingsService portableDeviceSettingsService, IDeviceMatcher deviceMatcher, ISession session, IConfigEditor configEditor, IMarshalUtilities marshaller, IDispatcherProvider dispatcherProvider, TaskScheduler taskScheduler)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (devicesProvider == null)
            {
                throw new ArgumentNullException("devicesProvider");
            }

            if (portableDeviceSettingsService == null)
            {
                throw new ArgumentNullException("portableDeviceSettingsService");
            }

            if (deviceMatcher == null)
            {
                throw new ArgumentNullException(nameof(deviceMatcher));
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (configEditor == null)
            {
                throw new ArgumentNullException("configEditor");
            }

            if (marshaller == null)
            {
                throw new ArgumentNullException("marshaller");
            }

            if (dispatcherProvider == null)
            {
                throw new ArgumentNullException("dispatcherProvider");
            }

            if (taskScheduler == null)
            {
                throw new ArgumentNullException("taskScheduler");
            }

            _eventAggregator = eventAggregator;
            _deviceMatcher = deviceMatcher;
            _loggerService = session.GetService<ILoggerService>();
            _marshaller = marshaller;
            _deviceDetection = devicesProvider.DeviceDetection;
            _deviceSettingsService = devicesProvider.DeviceSettingsService;
            _portableDeviceSettingsService = portableDeviceSettingsService;
            _dispatcherProvider = dispatcherProvider;
            _useDeviceCache = configEditor.GetAppSetting(UseDeviceCacheAppSetting, false);

            if (_useDeviceCache)
            {
                _devices = new Dictionary<string, DeviceModel>();
            }

            // On application shutdown the device-event dispatcher is asked to shut down.
            _eventAggregator.GetEvent<ShutdownEvent>().Subscribe(x => OnShutdown());

            // The dispatcher is created and run under the supplied scheduler rather than on the
            // caller's thread. Device changes are later queued onto it.
            new Task(ProcessDeviceEvents).Start(taskScheduler);
        }

        /// <summary>
        /// Only the first call has any effect. Detection is given this object as its callback and
        /// started, then the flag is set and the cache is filled from a fresh scan.
        /// </summary>
        public void Initialise()
        {
            if (!_initialised)
            {
                _deviceDetection.Initialise(this);
                _deviceDetection.Start();
                _initialised = true;
                InitialiseDevices();
            }
        }

        /// <summary>
        /// Without the cache, each call rescans through detection. With it, a new list of the
        /// cached models is built under the lock, so the caller can enumerate it while events
        /// change the cache; the DeviceModel objects themselves are shared.
        /// </summary>
        public IList<DeviceModel> GetConnectedDevices()
        {
            if (!_initialised)
            {
                throw new ClientException(ErrorCode.BadOperation);
            }

            if (!_useDeviceCache)
            {
                return GetDeviceModels(_deviceDetection.FindConnectedDevices());
            }
            else
            {
                lock (_lock)
                {
                    return _devices.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Records the chosen control device in the configuration, with SelectedControlDevice in
        /// lowercase braced "B" format. Drivers other than HID store their Settings text as it is.
        /// For the HID driver, the model GUID taken from Settings is merged into the XML that the
        /// driver produces.
        /// </summary>
        public void SetControlDevice(IDeviceConfiguration configuration, ControlDevice controlDevice)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (controlDevice == null)
            {
                throw new ArgumentNullException(nameof(controlDevice));
            }

            configuration.SelectedControlDevice = controlDevice.DriverID.ToString("B");

            if (string.IsNullOrEmpty(controlDevice.Settings))
            {
                throw new ArgumentException(string.Format("The control device {0} has no specific info", controlDevice.ModelName));
            }

            // Only the HID driver goes through the XML merge below.
            if (controlDevice.DriverID != HIDControlDeviceID)
            {
                configuration.ControlDeviceSettings[ControlDeviceSettingsKey] = controlDevice.Settings;
                return;
            }

            // A null model ID (no parseable selected guid in Settings) ends the method before any
            // driver is loaded, so the stored settings stay as they were.
            var selectedDeviceGuid = controlDevice.GetModelID();

            if (!selectedDeviceGuid.HasValue)
            {
                return;
            }

            // GetDriver logs and returns null on failure, so a driver that cannot be loaded also
            // leaves the settings unchanged.
            var driver = GetDriver(controlDevice.DriverID);

            if (driver == null)
            {
                return;
            }

            try
            {
                IDictionaryWrapper input = new DictionaryWrapper();
                DictionaryWrapper output = new DictionaryWrapper();
                driver.PopulateControlSettings(ref input, output);

                // If the driver puts no string under the key, the method returns without writing
                // settings.
                string settings = input.Get(ControlDeviceSettingsKey) as string;

                if (settings == null)
                {
                    return;
                }

                // Makes sure the root has a "selected" child and sets its guid attribute. For
                // example, driver XML without a selected element gains <selected guid="..."/> at
                // the end of the root. Guid? formats in the hyphenated "D" form, which
                // GetHIDSpecificDevice and GetModelID parse back with Guid.TryParse.
                using (var reader = new StringReader(settings))
                {
                    var settingsNode = XElement.Load(reader);
                    var selectedNode = settingsNode.Element("selected");

                    if (selectedNode == null)
                    {
                        selectedNode = new XElement("selected");
                        settingsNode.Add(selectedNode);
                    }

                    selectedNode.SetAttributeValue("guid", selectedDeviceGuid.ToString());

                    using (var stringWriter = new StringWriter())
                    {
                        // The XML declaration is left out, so only the element markup is stored.
                        using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                        {
                            settingsNode.Save(writer);
                        }
                        settings = stringWriter.ToString();
                        configuration.ControlDeviceSettings[ControlDeviceSettingsKey] = settings;
                    }
                }
            }
            finally
            {
                // Runs even when parsing throws, so the driver is released on every path once it
                // has been obtained.
                ReleaseDriver(driver);
            }
        }

        /// <summary>
        /// driverId is passed to CreateFromCLSID as a class ID. Any exception is logged as a
        /// warning and returned as null, so callers must check the result.
        /// </summary>
        public IDeviceDriver GetDriver(Guid driverId)
        {
            try
            {
                return _marshaller.CreateFromCLSID<IDeviceDriver>(driverId);
            }
            catch (Exception)
            {
                _loggerService.Warn(string.Format("Unable to load device driver for {0}", driverId));
                return null;
            }
        }

        /// <summary>
        /// A null driver throws. Failures during the release itself are only logged, so a release
        /// error in SetControlDevice's finally block cannot replace an earlier exception.
        /// </summary>
        public void ReleaseDriver(IDeviceDriver driver)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            try
            {
                _marshaller.ReleaseObject(driver);
            }
            catch (Exception ex)
            {
                _loggerService.Warn("Failed to release device driver, " + ex.Message);
            }
        }

        /// <summary>
        /// Reads back the model GUID written by SetControlDevice. It returns null unless all of
        /// these hold: the HID driver is selected, its settings entry exists and is a string, and
        /// the XML has a selected element whose guid attribute parses. Malformed XML makes
        /// XElement.Load throw, and that exception is not caught here.
        /// </summary>
        public Guid? GetHIDSpecificDevice(IDeviceConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            var selectedDevice = configuration.SelectedControlDevice;

            // This is an exact string match against the lowercase braced form that
            // SetControlDevice writes. A value stored in another GUID format or letter case counts
            // as not HID.
            if (selectedDevice != HIDControlDeviceID.ToString("B"))
            {
                return null;
            }

            if (!configuration.ControlDeviceSettings.ContainsKey(ControlDeviceSettingsKey))
            {
                return null;
            }

            var settings = configuration.ControlDeviceSettings[ControlDeviceSettingsKey] as string;

            if (settings == null)
            {
                return null;
            }

            using (var reader = new StringReader(settings))
            {
                var settingsNode = XElement.Load(reader);
                var selectedNode = settingsNode.Element("selected");

                if (selectedNode != null)
                {
                    var guid = (string)selectedNode.Attribute("guid");

                    if (guid != null && Guid.TryParse(guid, out Guid selectedDeviceGuid))
                    {
                        return selectedDeviceGuid;
                    }
                }
            }

            return null;
        }

        private void OnShutdown()
        {
            _dispatcher?.Shutdown();
        }

        /// <summary>
        /// The batch is queued to the dispatcher, so model building, cache updates and publishing
        /// happen on the dispatcher's thread rather than the detector's.
        /// </summary>
        public void DeviceConnectionChanged(IDevices devices)
        {
            _dispatcher.InvokeAsync(() => OnDevicesChanged(devices));
        }

        public IDeviceConfiguration RetrieveSettings()
        {
            return _deviceSettingsService.RetrieveSettings();
        }

        public void UpdateSettings(IDeviceConfiguration deviceConfiguration)
        {
            _deviceSettingsService.UpdateSettings(deviceConfiguration);
        }

        /// <summary>
        /// Runs on the constructor's task. It fetches a dispatcher, stores it for
        /// DeviceConnectionChanged and OnShutdown, then runs it.
        /// </summary>
        private void ProcessDeviceEvents()
        {
            _dispatcher = _dispatcherProvider.GetDispatcher();
            _dispatcher.Run();
        }

        /// <summary>
        /// An empty batch publishes nothing. The cache is updated before any event, so a subscriber
        /// that calls GetConnectedDevices with caching on sees the new state. An all-connected
        /// batch raises DeviceDetectedEvent and an all-disconnected batch raises
        /// DeviceRemovedEvent. A mixed batch is logged as an error and publishes nothing, although
        /// the cache has already been updated.
        /// </summary>
        private void OnDevicesChanged(IDevices devices)
        {
            var deviceModels = GetDeviceModels(devices);
            if (!deviceModels.Any())
            {
                return;
            }

            UpdateDevices(deviceModels);

            if (deviceModels.All(x => x.Connected))
            {
                _eventAggregator.GetEvent<DeviceDetectedEvent>().Publish(new DevicesDetectedEventArgs
                {
                    Devices = deviceModels
                });
            }
            else if (deviceModels.All(x => !x.Connected))
            {
                _eventAggregator.GetEvent<DeviceRemovedEvent>().Publish(new DeviceRemovedEventArgs()
                {
                    Devices = deviceModels
                });
            }
            else
            {
                _loggerService.Error("A mixture of connected and disconnected device events have been received");
            }
        }

        /// <summary>
        /// Builds one model per audio endpoint Id, attaching TalraLio devices whose vendor and
        /// product IDs appear in that Id. Leftover sync or control devices become models of their
        /// own. A null input gives an empty list.
        /// </summary>
        private List<DeviceModel> GetDeviceModels(IDevices devices)
        {
            List<DeviceModel> deviceModels = new List<DeviceModel>();

            if (devices == null)
            {
                return deviceModels;
            }

            var bhDevicesAdded = new List<IDevice>();

            foreach (var audioDevice in devices.AudioDevices)
            {
                // An Id already seen in this batch merges its Type into AudioType instead of
                // adding a model, so the list holds at most one model per Id and SingleOrDefault
                // cannot find two.
                var existingModels = deviceModels.SingleOrDefault(x => x.Id == audioDevice.Id);

                if (existingModels != null)
                {
                    existingModels.AudioType = existingModels.AudioType | audioDevice.Type;
                }
                else
                {
                    DeviceModel deviceModel = new DeviceModel()
                    {
                        Id = audioDevice.Id,
                        AudioType = audioDevice.Type,
                        Capabilities = Detection.Capabilities.Audio,
                        FriendlyName = audioDevice.FriendlyName,
                        DeviceName = audioDevice.DeviceName,
                        Connected = true
                    };

                    // A friendly name starting with DisconnectionID marks a removed endpoint. The
                    // marker is stripped and the model starts as disconnected.
                    if (!string.IsNullOrEmpty(deviceModel.FriendlyName) && deviceModel.FriendlyName.StartsWith(Detection.AudioDevice.DisconnectionID))
                    {
                        deviceModel.FriendlyName = deviceModel.FriendlyName.Remove(0, Detection.AudioDevice.DisconnectionID.Length);
                        deviceModel.Connected = false;
                    }

                    // Each matched device is recorded so it is not turned into a separate model
                    // later. Capabilities accumulate across matches. SyncDriver, Connected,
                    // ProductId and VendorId take the last match's values, so a match can override
                    // the disconnection marker.
                    var matchingDevices = _deviceMatcher.GetMatchingDevices(audioDevice, devices.TalraLioDevices);

                    foreach (var matchedDevice in matchingDevices)
                    {
                        bhDevicesAdded.Add(matchedDevice);

                        deviceModel.Capabilities = deviceModel.Capabilities | matchedDevice.Capabilities;
                        deviceModel.SyncDriver = matchedDevice.SyncDriver;
                        deviceModel.Connected = matchedDevice.Connected;
                        deviceModel.ProductId = matchedDevice.ProductId;
                        deviceModel.VendorId = matchedDevice.VendorId;
                        deviceModel.IsSupported = true;

                        // The test uses the accumulated capabilities, not only this match's own.
                        // Once an earlier match has contributed Control, every later match also
                        // adds an entry.
                        if ((deviceModel.Capabilities & Detection.Capabilities.Control) == Detection.Capabilities.Control)
                        {
                            deviceModel.ControlDevices.Add(new ControlDevice()
                            {
                                DriverID = matchedDevice.ControlDriver,
                                DisplayName = matchedDevice.DisplayName,
                                ModelName = matchedDevice.DisplayName,
                                Settings = matchedDevice.ControlDeviceSpecificInfo,
                                IsDefault = matchedDevice.IsDefaultDevice,
                            });
                        }
                    }

                    deviceModels.Add(deviceModel);
                }
            }

            // Leftovers are judged by vendor and product pair. Any device that shares a pair with
            // a matched device is excluded as well.
            var unmatchedTalraLioDevices = devices.TalraLioDevices.Where(x => !bhDevicesAdded.Any(y => y.VendorId == x.VendorId && y.ProductId == x.ProductId));

            List<DeviceModel> bhDeviceModels = new List<DeviceModel>();

            foreach (var controlDevice in unmatchedTalraLioDevices)
            {
                // Unmatched devices with neither sync nor control capability are dropped.
                if ((controlDevice.Capabilities & Detection.Capabilities.DeviceSync) == Detection.Capabilities.DeviceSync || (controlDevice.Capabilities & Detection.Capabilities.Control) == Detection.Capabilities.Control)
                {
                    // Devices that share a vendor and product pair are grouped into one model.
                    // Only the first device of each pair sets the name, capabilities, sync driver
                    // and connection state.
                    var bhDevice = bhDeviceModels.FirstOrDefault(x => x.ProductId == controlDevice.ProductId && x.VendorId == controlDevice.VendorId);

                    if (bhDevice == null)
                    {
                        // With no audio display name, VendorId "1234" and ProductId "ABCD" give
                        // the name "1234:ABCD", which also becomes the Id. Capabilities are masked
                        // to Control and DeviceSync, so the device's audio bits are dropped.
                        bhDevice = new DeviceModel()
                        {
                            FriendlyName = string.IsNullOrEmpty(controlDevice.AudioDisplayName) ? string.Format("{0}:{1}", controlDevice.VendorId, controlDevice.ProductId) : controlDevice.AudioDisplayName,
                            Capabilities = controlDevice.Capabilities & (Detection.Capabilities.Control | Detection.Capabilities.DeviceSync),
                            SyncDriver = controlDevice.SyncDriver,
                            Connected = controlDevice.Connected,
                            ProductId = controlDevice.ProductId,
                            VendorId = controlDevice.VendorId,
                            IsSupported = true
                        };

                        bhDevice.Id = bhDevice.FriendlyName;
                        bhDeviceModels.Add(bhDevice);
                    }

                    if ((controlDevice.Capabilities & Detection.Capabilities.Control) == Detection.Capabilities.Control)
                    {
                        bhDevice.ControlDevices.Add(new ControlDevice()
                        {
                            DriverID = controlDevice.ControlDriver,
                            DisplayName = controlDevice.DisplayName,
                            ModelName = controlDevice.DisplayName,
                            Settings = controlDevice.ControlDeviceSpecificInfo,
                            IsDefault = controlDevice.IsDefaultDevice
                        });
                    }
                }
            }

            deviceModels.AddRange(bhDeviceModels);

            List<IPortableDevice> portableDevices = new List<IPortableDevice>();

            // Portable device settings are loaded only when at least one model is a sync device.
            if (deviceModels.Any(x => x.IsSyncDevice))
            {
                var settings = _portableDeviceSettingsService.RetrieveSettings();
                portableDevices.AddRange(settings.PortableDevices);
            }

            foreach (var deviceModel in deviceModels)
            {
                if (deviceModel.IsSyncDevice)
                {
                    // The name comes from the portable device whose Id equals the model's
                    // SyncDriver. If there is no match, or the match has no name, the friendly
                    // name is used.
                    var portableDevice = portableDevices.FirstOrDefault(x => x.Id == deviceModel.SyncDriver);

                    if (portableDevice != null)
                    {
                        deviceModel.PortableDeviceName = portableDevice.Name;
                    }

                    if (deviceModel.PortableDeviceName == null)
                    {
                        deviceModel.PortableDeviceName = deviceModel.FriendlyName;
                    }
                }

                // When several control devices all share one display name, only the first is kept.
                if (deviceModel.ControlDevices.Count > 1)
                {
                    var firstDisplayName = deviceModel.ControlDevices[0];

                    bool sameName = deviceModel.ControlDevices.All(x => x.DisplayName == firstDisplayName.DisplayName);

                    if (sameName)
                    {
                        deviceModel.ControlDevices = new List<ControlDevice>() { firstDisplayName };
                    }
                }

                // A single control device is always marked default, whether it was collapsed to
                // one or started with one.
                if (deviceModel.ControlDevices.Count == 1)
                {
                    deviceModel.ControlDevices[0].IsDefault = true;
                }
            }

            return deviceModels;
        }

        /// <summary>
        /// Fills the cache from a fresh scan. Ids that are already present are kept, so a model
        /// added by an earlier event is not replaced.
        /// </summary>
        private void InitialiseDevices()
        {
            if (!_useDeviceCache)
            {
                return;
            }

            var devices = GetDeviceModels(_deviceDetection.FindConnectedDevices());

            lock (_lock)
            {
                foreach (var device in devices)
                {
                    if (!_devices.ContainsKey(device.Id))
                    {
                        _devices.Add(device.Id, device);
                    }
                }
            }
        }

        /// <summary>
        /// A connected model is added, or its AudioType bits are ORed into the cached model while
        /// the cached model's other fields stay as they were. A disconnected audio model clears its
        /// bits with XOR: a cached Playback|Recording model losing Playback keeps Recording, and
        /// the model is removed once AudioType reaches None. A disconnected model that is not audio
        /// is removed outright, and a removal for an unknown Id is logged as a warning.
        /// </summary>
        private void UpdateDevices(IEnumerable<DeviceModel> devices)
        {
            if (!_useDeviceCache)
            {
                return;
            }

            lock (_lock)
            {
                foreach (var device in devices)
                {
                    if (device.Connected)
                    {
                        if (!_devices.ContainsKey(device.Id))
                        {
                            _devices.Add(device.Id, device);
                        }
                        else
                        {
                            _devices[device.Id].AudioType |= device.AudioType;
                        }
                    }
                    else
                    {
                        if (_devices.ContainsKey(device.Id))
                        {
                            if (device.IsAudioDevice)
                            {
                                var existing = _devices[device.Id];
                                existing.AudioType = existing.AudioType ^ device.AudioType;
                                if (existing.AudioType == AudioDeviceType.None)
                                {
                                    _devices.Remove(device.Id);
                                }
                            }
                            else
                            {
                                _devices.Remove(device.Id);
                            }
                        }
                        else
                        {
                            _loggerService.Warn("The device " + device.Id + " was not found in the cache for removal");
                        }
                    }
                }
            }
        }
    }
}
