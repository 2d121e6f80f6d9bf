/*
 * Contract for the device selection dialog. It has four groups (recording, playback, portable and
 * control devices), each with a collection, a selected item and an enabled flag. Initialise
 * supplies the devices and whether the checkbox shows. Save, confirm-close and the DoNotShowAgain
 * and Modified flags complete the dialog.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices.Models;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public interface IDeviceSelectionViewModel : ICloseable
    {
        DeviceModel SelectedRecordingDevice { get; set; }
        ObservableCollection<DeviceModel> RecordingDevices {get;}
        bool RecordingDevicesEnabled { get; set; }
        /// <summary>
        /// These two flags are read-only, unlike the enabled flags, which callers can set.
        /// </summary>
        bool CanCreateVoiceTasks { get; }
        bool CanImportVoiceTasks { get; }
        DeviceModel SelectedPlaybackDevice { get; set; }
        ObservableCollection<DeviceModel> PlaybackDevices {get;}
        bool PlaybackDevicesEnabled{ get; set; }
        DeviceModel SelectedPortableDevice { get; set; }
        ObservableCollection<DeviceModel> PortableDevices {get;}
        bool PortableDevicesEnabled {get; set;}
        /// <summary>
        /// Control devices use the ControlDevice type rather than DeviceModel.
        /// </summary>
        ControlDevice SelectedControlDevice { get; set; }
        ObservableCollection<ControlDevice> ControlDevices {get;}
        bool ControlDevicesEnabled {get; set;}
        /// <summary>
        /// showCheckbox is the value ShowCheckbox later reports.
        /// </summary>
        void Initialise(IList<DeviceModel> devices, bool showCheckbox);
        /// <summary>
        /// ConfirmationRequest is the interaction that ConfirmClose can raise to ask the user.
        /// </summary>
        bool ConfirmClose();
        ICommand SaveCommand { get; }
        bool DoNotShowAgain { get; set; }
        IInteractionRequest ConfirmationRequest { get; }
        bool ShowCheckbox { get; }
        bool Modified { get; set; }
        bool ShowControlDevicesWarning { get; set; }
    }
}
