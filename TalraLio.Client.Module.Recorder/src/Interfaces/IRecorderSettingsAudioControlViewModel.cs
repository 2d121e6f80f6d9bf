/*
 * Settings page view model for audio controls. It covers recording and playback volume, winding
 * speed, recording and playback devices, the control device, auto backspace, advanced option flags
 * and device-specific custom controls. It also acts as a settings-changed callback.
 */
using System.Collections.ObjectModel;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderSettingsAudioControlViewModel : ISettingsContentViewModel, ISettingsChangedCallback
    {
        double RecordingVolume { get; set; }
        double PlaybackVolume { get; set; }
        double WindingSpeed { get; set; }

        /// <summary>
        /// Each selected device property is paired with the collection it is chosen from.
        /// </summary>
        DeviceModel SelectedRecordingDevice { get; set; }
        ObservableCollection<DeviceModel> RecordingDevices { get; set; }

        DeviceModel SelectedPlaybackDevice { get; set; }
        ObservableCollection<DeviceModel> PlaybackDevices { get; set; }

        ControlDevice SelectedControlDevice { get; set; }
        ObservableCollection<ControlDevice> ControlDevices { get; set; }

        int AutoBackspace { get; set; }
        bool CanCreate { get;  }

        /// <summary>
        /// CustomControlSettings holds the custom controls, while CustomControlSettingValues holds
        /// values keyed by string, with the same key and value types as IControlCreator.Values.
        /// </summary>
        ObservableCollection<object> CustomControlSettings { get; set; }
        ObservableDictionary<string, object> CustomControlSettingValues { get; set; }

        bool AdvancedControlOptionsExpanded { get; set; }
        bool AdvancedControlOptionsVisible { get; set; }

        bool AlwaysScrollToEnd { get; }
    }
}
