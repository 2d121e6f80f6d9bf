/*
 * Saves a device configuration by first reading the current CONFIGURATION_DATA through the data
 * factory and overwriting the fields the model carries. The result then goes to the configuration
 * helper's SetConfiguration. Changed audio values are also pushed one by one through
 * InteractiveUpdate, and a change of selected control device triggers a forced notification after
 * the save. Two values go straight to the current user's registry instead: the options DWORD under
 * BHRecorderKeyPath and the connection port under TotalSpeechKeyPath. Fields not touched here keep
 * the values read at the start of Save.
 */
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Factories;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Interop2;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Devices.Configuration.Writers
{
    internal sealed class ConfigDataConfigurationWriter : DeviceConfigurationWriter
    {
        private readonly IConfigurationDataFactory _configurationDataFactory;
        private readonly IBHConfigurationHelper2 _configurationHelper;
        private readonly IRegistryAccessor _registryAccessor;
        private const string TotalSpeechKeyPath = @"SOFTWARE\TalraLio\TotalSpeech";
        private const string BHRecorderKeyPath = @"SOFTWARE\TalraLio\BHRecorder";
        /// <summary>
        /// Update codes passed to InteractiveUpdate, one for each audio setting that changed. Each
        /// code is a distinct bit.
        /// </summary>
        private const uint CONFIG_UPD_RECORDING_VOLUME = 1;
        private const uint CONFIG_UPD_PLAYBACK_VOLUME = 2;
        private const uint CONFIG_UPD_PLAYBACK_SPEED = 8;
        private const uint CONFIG_UPD_WINDING_SPEED = 16;
        private const uint CONFIG_UPD_GRAPHIC_EQUALIZER = 32;
        private const uint CONFIG_UPD_FORCE_NOTIFY = 512;
        /// <summary>
        /// Value sent with the forced notification when the selected control device changes.
        /// </summary>
        private const int SelectedDeviceItem = 1;

        /// <summary>
        /// Constructs the instance
        /// </summary>
        /// <param name="configurationDataFactory"></param>
        /// <param name="configurationHelperFactory"></param>
        /// <param name="registryAccessor"></param>
        public ConfigDataConfigurationWriter(IConfigurationDataFactory configurationDataFactory, IConfigurationHelperFactory configurationHelperFactory, IRegistryAccessor registryAccessor)
        {
            _configurationDataFactory = configurationDataFactory;
            // One helper instance is created at construction and reused for every Save.
            _configurationHelper = configurationHelperFactory.Create();
            _registryAccessor = registryAccessor;
        }

        /// <summary>
        /// Save the device configuration
        /// </summary>
        /// <param name="deviceConfiguration"></param>
        public override void Save(IDeviceConfiguration deviceConfiguration)
        {
            // Starting from the stored configuration keeps fields the model lacks, and it lets the
            // audio comparisons below run against the stored values.
            CONFIGURATION_DATA configurationData = _configurationDataFactory.CreateConfigurationData();

            configurationData.RecordingDeviceName = deviceConfiguration.SelectedRecordingDevice;
            // This is the index of the selected name in the stored name list, or -1 when the list
            // is empty or the name is absent.
            configurationData.RecordingDevice =
                GetSelectedDeviceIndex(configurationData.RecordingDeviceNames,
                deviceConfiguration.SelectedRecordingDevice);

            configurationData.PlaybackDeviceName = deviceConfiguration.SelectedPlaybackDevice;
            configurationData.PlaybackDevice =
                GetSelectedDeviceIndex(configurationData.PlaybackDeviceNames,
                deviceConfiguration.SelectedPlaybackDevice);
            configurationData.AutoBackspace = deviceConfiguration.AutoBackspace;
            // Options are copied as given, including any bit added by DeviceSettingsService. They
            // are also written to the registry right away, before SetConfiguration runs.
            configurationData.Options = deviceConfiguration.Options;
            _registryAccessor.WriteDword(Registry.CurrentUser, BHRecorderKeyPath, "ControlOptions", configurationData.Options);

            // This has to run before SetConfiguration so the new audio values are part of the
            // save. It compares against the stored values still held in configurationData.
            SetAudioSettings(ref configurationData, deviceConfiguration);

            // deviceChanged reports whether the selected control device differs from the stored
            // one.
            SetControlDeviceSettings(ref configurationData, deviceConfiguration, out bool deviceChanged);

            _configurationHelper.SetConfiguration(ref configurationData);

            // Sent after SetConfiguration, once the new selection has already been handed to the
            // helper.
            if (deviceChanged)
            {
                _configurationHelper.InteractiveUpdate(CONFIG_UPD_FORCE_NOTIFY, SelectedDeviceItem);
            }
        }

        /// <summary>
        /// Extract settings corresponding to specific control device
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="deviceConfiguration"></param>
        /// <param name="deviceChanged"></param>
        private void SetControlDeviceSettings(
            ref CONFIGURATION_DATA configuration, IDeviceConfiguration deviceConfiguration, out bool deviceChanged)
        {
            deviceChanged = false;
            // Only keys present in the dictionary are copied; missing keys keep the stored values.
            // A null dictionary throws at the first lookup.
            IDictionary<string, object> controlDeviceValues = deviceConfiguration.ControlDeviceSettings;

            // The int casts unbox, so each value must be a boxed int exactly; a long or any other
            // type throws InvalidCastException. The string casts accept null.
            if (controlDeviceValues.ContainsKey("SM_EOL"))
            {
                configuration.SM_EOL = (int)controlDeviceValues["SM_EOL"];
            }
            if (controlDeviceValues.ContainsKey("FP_LButton"))
            {
                configuration.FP_LButton = (int)controlDeviceValues["FP_LButton"];
            }
            if (controlDeviceValues.ContainsKey("FP_RButton"))
            {
                configuration.FP_RButton = (int)controlDeviceValues["FP_RButton"];
            }
            if (controlDeviceValues.ContainsKey("FP_TButton"))
            {
                configuration.FP_TButton = (int)controlDeviceValues["FP_TButton"];
            }
            if (controlDeviceValues.ContainsKey("SerialPort"))
            {
                configuration.SerialPort = (string)controlDeviceValues["SerialPort"];
            }
            if (controlDeviceValues.ContainsKey("ControlDeviceSpecificInfo"))
            {
                configuration.ControlDeviceSpecificInfo = (string)controlDeviceValues["ControlDeviceSpecificInfo"];
            }
            // Unlike the other keys, a null value is skipped and the registry entry keeps its old
            // value. This value goes to the registry, not to configurationData.
            if (controlDeviceValues.TryGetValue("GrundigConnectionPort", out object value) && value != null)
            {
                _registryAccessor.Write(Registry.CurrentUser, TotalSpeechKeyPath, "GrundigConnectionPort", (string)value);
            }
            // The comparison uses the stored selection before it is overwritten, so e.g. stored
            // "Pedal" with requested "Mouse" sets deviceChanged.
            if (configuration.SelectedDevice != deviceConfiguration.SelectedControlDevice)
            {
                deviceChanged = true;
            }
            configuration.SelectedDevice = deviceConfiguration.SelectedControlDevice;
        }

        /// <summary>
        /// Set the audio settings
        /// </summary>
        private void SetAudioSettings(ref CONFIGURATION_DATA configuration, IDeviceConfiguration deviceConfiguration)
        {
            // Collects an update code and new value for each audio setting that differs from the
            // stored one. Unchanged settings send nothing.
            Dictionary<uint, int> notificationToSend = new Dictionary<uint, int>();

            // I don't think these tests are really necessary but its doens't really hurt.
            if (configuration.PlaybackVolume != deviceConfiguration.PlaybackVolume)
            {
                configuration.PlaybackVolume = deviceConfiguration.PlaybackVolume;
                notificationToSend.Add(CONFIG_UPD_PLAYBACK_VOLUME, configuration.PlaybackVolume);
            }
            if (configuration.RecordingVolume != deviceConfiguration.RecordingVolume)
            {
                configuration.RecordingVolume = deviceConfiguration.RecordingVolume;
                notificationToSend.Add(CONFIG_UPD_RECORDING_VOLUME, configuration.RecordingVolume);
            }
            if (configuration.PlaybackSpeed != deviceConfiguration.PlaybackSpeed)
            {
                configuration.PlaybackSpeed = deviceConfiguration.PlaybackSpeed;
                notificationToSend.Add(CONFIG_UPD_PLAYBACK_SPEED, configuration.PlaybackSpeed);
            }
            if (configuration.WindingSpeed != deviceConfiguration.WindingSpeed)
            {
                configuration.WindingSpeed = deviceConfiguration.WindingSpeed;
                notificationToSend.Add(CONFIG_UPD_WINDING_SPEED, configuration.WindingSpeed);
            }
            // Tone in the model maps to GraphicEqualizer in the stored data.
            if (configuration.GraphicEqualizer != deviceConfiguration.Tone)
            {
                configuration.GraphicEqualizer = deviceConfiguration.Tone;
                notificationToSend.Add(CONFIG_UPD_GRAPHIC_EQUALIZER, configuration.GraphicEqualizer);
            }

            // Sent before Save calls SetConfiguration, in the dictionary's enumeration order. For
            // example, changing only playback volume to 40 sends InteractiveUpdate(2, 40).
            foreach (KeyValuePair<uint, int> val in notificationToSend)
            {
                _configurationHelper.InteractiveUpdate(val.Key, val.Value);
            }
        }

        /// <summary>
        /// Splits without dropping empty entries, so indices count raw positions: "Mic A;Mic B"
        /// with "Mic B" gives 1, and an unknown or null name gives -1.
        /// </summary>
        private int GetSelectedDeviceIndex(string deviceNames, string selectedDevice)
        {
            // If there is a list then find the index of the selected name, otherwise -1.
            return !string.IsNullOrEmpty(deviceNames) ? deviceNames.Split(';').ToList().IndexOf(selectedDevice) : -1;
        }
    }
}
