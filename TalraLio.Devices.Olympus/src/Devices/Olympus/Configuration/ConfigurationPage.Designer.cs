using System.Windows.Forms;

namespace TalraLio.Devices.Olympus.Configuration
{
    public partial class ConfigurationPage : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private class EolItem
        {
            public string DisplayText;
            public int Value;

            public EolItem(string displayText, int value)
            {
                this.DisplayText = displayText;
                this.Value = value;
            }

            public override string ToString()
            {
                return DisplayText;
            }
        }

        public ConfigurationPage()
        {
            Properties.Resources.Culture = TalraLio.Common.Devices.Localisation.GetConfiguredCulture();
            System.Threading.Thread.CurrentThread.CurrentUICulture = Properties.Resources.Culture;
            InitializeComponent();
            eolComboBox.Items.Add(new EolItem(Properties.Resources.EOLDisable, 0));
            eolComboBox.Items.Add(new EolItem(Properties.Resources.EOL1Click, 1));
            eolComboBox.Items.Add(new EolItem(Properties.Resources.EOL2Clicks, 2));
            eolComboBox.Items.Add(new EolItem(Properties.Resources.EOL3Clicks, 3));
        }

        private void SetEolValue(int value)
        {
            foreach(var o in eolComboBox.Items)
            {
                var item = o as EolItem;
                if (item.Value == value)
                {
                    eolComboBox.SelectedItem = item;
                    return;
                }
            }
            eolComboBox.SelectedItem = null;
        }

        public void SetConfiguration(TalraLio.Interop2.CONFIGURATION_DATA config)
        {
            try
            {
                checkBoxNewOnSend.Checked = TalraLio.GalveVex.DriverConfigHelper.
                    ReadControlConfigFromXml(config.ControlDeviceSpecificInfo, "NewOnSend");

                checkBoxNewFromDevice.Checked =  TalraLio.GalveVex.DriverConfigHelper.
                    ReadControlConfigFromXml(config.ControlDeviceSpecificInfo, "NewFromDevice");

                SetEolValue(config.SM_EOL);
                if(eolComboBox.SelectedItem == null)
                {
                    SetEolValue(1);
                }
            }
            catch
            {}
        }

        public void SaveConfiguration(ref TalraLio.Interop2.CONFIGURATION_DATA config)
        {
            TalraLio.GalveVex.DriverConfigHelper.SetControlConfigInXml(
                ref config.ControlDeviceSpecificInfo, "NewOnSend", checkBoxNewOnSend.Checked);

            TalraLio.GalveVex.DriverConfigHelper.SetControlConfigInXml(
                ref config.ControlDeviceSpecificInfo, "NewFromDevice", checkBoxNewFromDevice.Checked);

            config.SM_EOL = ((EolItem)eolComboBox.SelectedItem).Value;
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationPage));
            this.footpedalGroupBox = new System.Windows.Forms.GroupBox();
            this.checkBoxNewFromDevice = new System.Windows.Forms.CheckBox();
            this.checkBoxNewOnSend = new System.Windows.Forms.CheckBox();
            this.eolButtonLabel = new System.Windows.Forms.Label();
            this.eolComboBox = new System.Windows.Forms.ComboBox();
            this.footpedalGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // footpedalGroupBox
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
            // eolButtonLabel
            // 
            resources.ApplyResources(this.eolButtonLabel, "eolButtonLabel");
            this.eolButtonLabel.Name = "eolButtonLabel";
            // 
            // eolComboBox
            // 
            this.eolComboBox.CausesValidation = false;
            this.eolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.eolComboBox, "eolComboBox");
            this.eolComboBox.Name = "eolComboBox";
            // 
            // ConfigurationPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.footpedalGroupBox);
            this.Name = "ConfigurationPage";
            this.footpedalGroupBox.ResumeLayout(false);
            this.footpedalGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public GroupBox footpedalGroupBox;
        private Label eolButtonLabel;
        private ComboBox eolComboBox;
        private CheckBox checkBoxNewOnSend;
        private CheckBox checkBoxNewFromDevice;
    }
}
