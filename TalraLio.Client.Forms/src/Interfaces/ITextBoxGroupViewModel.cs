/*
 * Text box group for settings, filled from a SettingFields entry together with its ControlType,
 * and exposing its rows and the selected one.
 */
using TalraLio.Client.Forms.Helpers;
using static TalraLio.NetCommon.Forms;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ITextBoxGroupViewModel
    {
        void SetValues(SettingFields field, ControlType type);
        ObservableCollection<ISingleValueControlField> Options { get; set; }
        ISingleValueControlField SelectedItem { get; set; }
    }
}
