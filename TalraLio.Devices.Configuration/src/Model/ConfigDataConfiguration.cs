/*
 * Turns one CONFIGURATION_DATA snapshot into the flat device configuration model inside the
 * constructor. It copies the selected devices, the audio values with their ranges, the options and
 * the control-device settings. The semicolon-separated device name strings become lists, and
 * control device names and component GUIDs are paired by position into a list sorted by name. One
 * setting, the connection port, comes from the current user's registry instead of the snapshot.
 * ConfigDataConfigurationWriter looks up the same dictionary keys when saving, so the keys added
 * here must match the ones it reads.
 */
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Interop2;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Devices.Configuration.Model
{
    internal sealed class ConfigDataConfiguration : DeviceConfiguration
    {
        private IRegistryAccessor _registryAccessor;
        /// <summary>
        /// Current-user registry key from which the connection-port value is read, rather than
        /// taking it from the configuration data.
        /// </summary>
        private const string TotalSpeechKeyPath = @"SOFTWARE\TalraLio\TotalSpeech";
        /// <summary>
        /// The tone range is fixed to -1000..1000 here instead of being taken from the
        /// configuration data.
        /// </summary>
        private const int GraphicEqualizerMin = -1000;
        private const int GraphicEqualizerMax = 1000;

        public ConfigDataConfiguration(IRegistryAccessor registryAccessor, CONFIGURATION_DATA configurationData)
        {
            _registryAccessor = registryAccessor;

            AutoBackspace = configurationData.AutoBackspace;
            SelectedRecordingDevice = configurationData.RecordingDeviceName;
            SelectedPlaybackDevice = configurationData.PlaybackDeviceName;
            SelectedControlDevice = configurationData.SelectedDevice;
            SetAudioSettings(configurationData);

            // HideMainVolume is forced on at every read, whatever the stored options say. All
            // other bits are kept as stored.
            Options = configurationData.Options | (int)SettingsOptions.HideMainVolume;
            ControlDeviceSettings = new Dictionary<string, object>();
            AddControlDeviceSettings(configurationData);

            ControlDevices = new List<KeyValuePair<Guid, string>>();

            // When a name string is null or empty, RecordingDevices or PlaybackDevices stays null
            // rather than becoming an empty list.
            if (!string.IsNullOrEmpty(configurationData.RecordingDeviceNames))
            {
                // Trimming and dropping empty entries turn e.g. " Mic A;Mic B; " into ["Mic A",
                // "Mic B"].
                RecordingDevices = configurationData.RecordingDeviceNames.Trim().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (!string.IsNullOrEmpty(configurationData.PlaybackDeviceNames))
            {
                PlaybackDevices = configurationData.PlaybackDeviceNames.Trim().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }

            SetControlDevices(configurationData);
        }

        private void SetAudioSettings(CONFIGURATION_DATA configurationData)
        {
            RecordingVolume = configurationData.RecordingVolume;
            RecordingVolumeMin = configurationData.RecordingRangeMin;
            // A maximum of zero or less is treated as unset and replaced with 65535, and playback
            // gets the same fallback. Minimums are copied unchanged.
            RecordingVolumeMax = configurationData.RecordingRangeMax > 0 ? configurationData.RecordingRangeMax : 65535;
            PlaybackVolume = configurationData.PlaybackVolume;
            PlaybackVolumeMin = configurationData.PlaybackRangeMin;
            PlaybackVolumeMax = configurationData.PlaybackRangeMax > 0 ? configurationData.PlaybackRangeMax : 65535;
            WindingSpeedMin = configurationData.WindingSpeedRangeMin;
            WindingSpeedMax = configurationData.WindingSpeedRangeMax;
            WindingSpeed = configurationData.WindingSpeed;
            PlaybackSpeed = configurationData.PlaybackSpeed;
            PlaybackSpeedMax = configurationData.PlaybackSpeedRangeMax;
            PlaybackSpeedMin = configurationData.PlaybackSpeedRangeMin;
            Tone = configurationData.GraphicEqualizer;
            ToneMin = GraphicEqualizerMin;
            ToneMax = GraphicEqualizerMax;
        }

        /// <summary>
        /// Add control device settings to dictionary.
        /// </summary>
        /// <param name="configurationData"></param>
        private void AddControlDeviceSettings(CONFIGURATION_DATA configurationData)
        {
            // Serial port settings
            ControlDeviceSettings.Add("SM_EOL", configurationData.SM_EOL);
            // Foot pedal settings
            ControlDeviceSettings.Add("FP_LButton", configurationData.FP_LButton);
            ControlDeviceSettings.Add("FP_RButton", configurationData.FP_RButton);
            ControlDeviceSettings.Add("FP_TButton", configurationData.FP_TButton);

            ControlDeviceSettings.Add("SerialPort", configurationData.SerialPort);

            // Grundig settings
            ControlDeviceSettings.Add("ControlDeviceSpecificInfo", configurationData.ControlDeviceSpecificInfo);

            // Whatever the accessor returns, including null, is stored under this dictionary key.
            string grundigConnectionPort = _registryAccessor.Read(Registry.CurrentUser, TotalSpeechKeyPath, "GrundigConnectionPort");

            ControlDeviceSettings.Add("GrundigConnectionPort", grundigConnectionPort);
        }

        /// <summary>
        /// Pairs each control component GUID with the device name at the same position and then
        /// sorts the pairs by name. For example, names "Pedal;Mouse;" and ids "{g1};{g2};" give
        /// (g1, Pedal) and (g2, Mouse).
        /// </summary>
        private void SetControlDevices(CONFIGURATION_DATA configurationData)
        {
            // To build a proper list need both sides.
            if (!string.IsNullOrEmpty(configurationData.ControlDevices)
                && !string.IsNullOrEmpty(configurationData.ControlComponents))
            {
                // Only trailing separators are trimmed and empty entries are kept, so positions in
                // the two arrays stay aligned.
                string[] deviceNames =
                    configurationData.ControlDevices.TrimEnd(';').Split(';');

                string[] deviceIds =
                    configurationData.ControlComponents.TrimEnd(';').Split(';');

                for (int i = 0; i < deviceIds.Count(); i++)
                {
                    // An id is skipped when it is empty, is not a valid GUID, or has no name at
                    // the same position. A name without a matching id is never reached.
                    if (!string.IsNullOrEmpty(deviceIds[i])
                            && deviceNames.Count() > i
                            && Guid.TryParse(deviceIds[i], out Guid assemblyGuid))
                    {
                        ControlDevices.Add(new KeyValuePair<Guid, string>(assemblyGuid, deviceNames[i]));
                    }
                }
            }
            // This runs even when either string was missing, leaving ControlDevices as an empty
            // list rather than null.
            ControlDevices = ControlDevices.OrderBy(x => x.Value).ToList();
        }
    }
}
