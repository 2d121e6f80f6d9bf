/*
 * Builds a DevExpress CheckEdit for one toggle setting. The check box is two-way bound to the
 * settings value with the same id, and the toggle's default value is recorded in the shared values
 * dictionary.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

using TalraLio.Common.Devices.Layout;

namespace TalraLio.Client.Module.Recorder.Helpers.ControlBuilders
{
    class CheckEditCreator : ControlCreatorBase
    {
        public override UIElement CreateControl(string id, string label, object[] item = null)
        {
            var checkEdit = new CheckEdit();
            // The automation id joins a fixed prefix with the setting id, so id "gain" gives
            // "audiocontrolsettings_checkedit_gain".
            checkEdit.SetValue(AutomationProperties.AutomationIdProperty, "audiocontrolsettings_checkedit_" + id);

            checkEdit.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);

            AddBinding(checkEdit, id, CheckEdit.IsCheckedProperty);

            bool defaultValue = false;
            // The default is read only when exactly one item is passed and its runtime type is
            // exactly layoutToggle or layoutRowToggle. Anything else leaves it false.
            if (item != null && item.Length == 1)
            {
                object i = item[0];
                if (i.GetType() == typeof(layoutToggle))
                {
                    defaultValue = ((layoutToggle)i).@default;
                }
                else if (i.GetType() == typeof(layoutRowToggle))
                {
                    defaultValue = ((layoutRowToggle)i).@default;
                }
            }
            
            // Values is the static dictionary shared by every creator. For a Dictionary, Add
            // throws on an id already present, so each id can be added only once until the
            // dictionary is replaced.
            Values.Add(id, defaultValue);

            checkEdit.Content = new TextBlock
            {
                Text = label
            };

            return checkEdit;
        }
    }
}
