/*
 * Provides the Windows Forms page for the SpeechMike settings: two checkboxes for the
 * new-dictation flags and a drop-down of end-of-letter click counts. SetConfiguration fills the
 * controls from a CONFIGURATION_DATA, reading the flags from its ControlDeviceSpecificInfo XML and
 * the count from SM_EOL. SaveConfiguration writes them back to the same places. In between, the
 * controls hold the edited state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalraLio.GalveVex;
using TalraLio.Common.Devices;
using TalraLio.Interop2;
using Resources = TalraLio.Devices.PhilipsSpeechMike.Resources;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    public class ConfigurationPage : UserControl
    {
        public GroupBox footpedalGroupBox;
        private Label eolButtonLabel;
        private ComboBox eolComboBox;
        private CheckBox checkBoxNewOnSend;
        private CheckBox checkBoxNewFromDevice;

        /// <summary>
        /// A combo box entry that pairs localised text with an SM_EOL value; ToString supplies the
        /// text the combo box displays.
        /// </summary>
        private class EolItem
        {
            public string DisplayText;
            public int Value;

            public EolItem(string displayText, int value)
            {
                DisplayText = displayText;
                Value = value;
            }

            public override string ToString()
            {
                return DisplayText;
            }

        }

        private IContainer components = null;

        /// <summary>
        /// The culture is set before InitializeComponent so that ApplyResources and the item texts
        /// below load in the configured language. The items carry values 0 to 3, the only SM_EOL
        /// values the page can save.
        /// </summary>
        public ConfigurationPage()
        {
            Resources.Culture = Localisation.GetConfiguredCulture();
            Thread.CurrentThread.CurrentUICulture = Resources.Culture;
            InitializeComponent();

            eolComboBox.Items.Add(new EolItem(Resources.EOLDisable, 0));
            eolComboBox.Items.Add(new EolItem(Resources.EOL1Click, 1));
            eolComboBox.Items.Add(new EolItem(Resources.EOL2Clicks, 2));
            eolComboBox.Items.Add(new EolItem(Resources.EOL3Clicks, 3));
        }

        /// <summary>
        /// Selects the item whose Value matches; with no match, for example 7, the selection is
        /// cleared.
        /// </summary>
        private void SetEolValue(int value)
        {
            foreach (EolItem item in eolComboBox.Items)
            {
                if (item.Value == value)
                {
                    eolComboBox.SelectedItem = item;
                    return;
                }
            }

            eolComboBox.SelectedItem = null;
        }

        /// <summary>
        /// An SM_EOL value with no matching item falls back to the 1-click entry. Any exception
        /// from the XML reads is swallowed and skips the remaining steps, so the EOL selection
        /// stays as it was.
        /// </summary>
        public void SetConfiguration(CONFIGURATION_DATA config)
        {
            try
            {
                checkBoxNewOnSend.Checked = DriverConfigHelper.ReadControlConfigFromXml(config.ControlDeviceSpecificInfo, "NewOnSend");
                checkBoxNewFromDevice.Checked = DriverConfigHelper.ReadControlConfigFromXml(config.ControlDeviceSpecificInfo, "NewFromDevice"); 
                SetEolValue(config.SM_EOL);

                if (eolComboBox.SelectedItem == null)
                {
                    SetEolValue(1);
                }
            }
            catch
            {
            }
        }

        public void SaveConfiguration(ref CONFIGURATION_DATA config)
        {
            DriverConfigHelper.SetControlConfigInXml(ref config.ControlDeviceSpecificInfo, "NewOnSend",
                                                                          checkBoxNewOnSend.Checked);
            DriverConfigHelper.SetControlConfigInXml(ref config.ControlDeviceSpecificInfo, "NewFromDevice",
                                                                          checkBoxNewFromDevice.Checked);
            // Requires a selected item; with no selection, reading Value throws
            // NullReferenceException.
            config.SM_EOL = ((EolItem) eolComboBox.SelectedItem).Value;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies their sizes, positions and texts from the page's
        /// resource file; DropDownList keeps the EOL box to the listed items.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationPage));
            this.footpedalGroupBox = new GroupBox();
            this.checkBoxNewFromDevice = new CheckBox();
            this.checkBoxNewOnSend = new CheckBox();
            this.eolButtonLabel = new Label();
            this.eolComboBox = new ComboBox();
            this.footpedalGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // footPedalGroupBox
            // 
            this.footpedalGroupBox.CausesValidation = false;
            this.footpedalGroupBox.Controls.Add(this.checkBoxNewFromDevice);
            this.footpedalGroupBox.Controls.Add(this.checkBoxNewOnSend);
            this.footpedalGroupBox.Controls.Add(this.eolButtonLabel);
            this.footpedalGroupBox.Controls.Add(this.eolComboBox);
            resources.ApplyResources(this.footpedalGroupBox, "footpedalGroupBox");
            this.footpedalGroupBox.Name = "footpedalGroupBox";
            this.footpedalGroupBox.TabStop = false;
            // 
            // checkBoxNewFromDevice
            // 
            resources.ApplyResources(this.checkBoxNewFromDevice, "checkBoxNewFromDevice");
            this.checkBoxNewFromDevice.Name = "checkBoxNewFromDevice";
            this.checkBoxNewFromDevice.UseVisualStyleBackColor = true;
            // 
            // checkBoxNewOnSend
            // 
            resources.ApplyResources(this.checkBoxNewOnSend, "checkBoxNewOnSend");
            this.checkBoxNewOnSend.Name = "checkBoxNewOnSend";
            this.checkBoxNewOnSend.UseVisualStyleBackColor = true;
            // 
            // EOLButtonLabel
            // 
            resources.ApplyResources(this.eolButtonLabel, "eolButtonLabel");
            this.eolButtonLabel.Name = "eolButtonLabel";
            // 
            // EOLComboBox
            // 
            this.eolComboBox.CausesValidation = false;
            this.eolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.eolComboBox, "eolComboBox");
            this.eolComboBox.Name = "eolComboBox";
            // 
            // ConfigurationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.footpedalGroupBox);
            this.Name = "ConfigurationPage";

            this.footpedalGroupBox.ResumeLayout(false);
            this.footpedalGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
