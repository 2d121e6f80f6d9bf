/*
 * Adapts a stored configuration record to the configuration host interface. The host hands data in
 * with SetConfiguration, creates and shows a settings page that is filled from that record, and
 * calls UpdateData to pull the page's edits back into it. It then reads the result with
 * GetConfiguration. The page exists only between CreateConfigDialog and DestroyConfigDialog, and
 * outside that window the dialog methods do nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using TalraLio.Common.Devices;
using TalraLio.Interop2;

namespace TalraLio.Devices.Olympus.Configuration
{
    internal class ConfigurationController : IConfigurationController, IBHConfiguration
    {
        public bool IsTerminalClient
        {
            get
            {
                // True only when the stored Citrix setting equals the terminal client value, read
                // from the last record passed to SetConfiguration.
                return (_configurationData.CitrixConfiguration == (uint)CitrixConfigurationType.TerminalClient);
            }
        }

        public int EolCount
        {
            get
            {
                return _configurationData.SM_EOL;
            }
        }

        private CONFIGURATION_DATA _configurationData;
        private TalraLio.Devices.Olympus.Configuration.ConfigurationPage _configurationPage;

        #region IBHConfiguration Methods

        public void SetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            _configurationData = pConfiguration;
        }

        public void GetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            // Only the end-of-line count and the device-specific XML are copied back; every other
            // field of the caller's record is left as it was.
            pConfiguration.SM_EOL = _configurationData.SM_EOL;
            pConfiguration.ControlDeviceSpecificInfo = _configurationData.ControlDeviceSpecificInfo;
        }

        public void OnConfigChanged(int NotifyMsg, int Value)
        {
        }

        public void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT bounds)
        {
            _configurationPage = new ConfigurationPage();
            _configurationPage = TalraLio.GalveVex.ConfigDialogHelper.CreateDialogOnParentHandle<ConfigurationPage>(ref hwndParent, bounds);
            // The new page starts from the stored record, so it shows whatever SetConfiguration
            // last supplied.
            _configurationPage.SetConfiguration(_configurationData);
        }

        public void DestroyConfigDialog()
        {
            if (_configurationPage != null)
            {
                _configurationPage.Visible = false;
                _configurationPage.Dispose();
                // Clearing the field makes later ShowWindow and UpdateData calls do nothing until
                // a page is created again.
                _configurationPage = null;
            }
        }

        public void ShowWindow(int nCmdShow)
        {
            if (_configurationPage != null)
            {
                // The page is refreshed from the stored record on every call, so edits not yet
                // saved through UpdateData are replaced. Only SW_HIDE and SW_SHOW change
                // visibility; any other command leaves it as it is.
                _configurationPage.SetConfiguration(_configurationData);
                if (nCmdShow == (int)UIHelper.ShowWindowConstants.SW_HIDE)
                {
                    _configurationPage.Visible = false;
                }
                else if (nCmdShow == (int)UIHelper.ShowWindowConstants.SW_SHOW)
                {
                    _configurationPage.Visible = true;
                }
            }
        }

        public void UpdateData(int bSave)
        {
            // Edits reach the stored record only when bSave is nonzero and a page exists; with
            // zero the record keeps its values.
            if (bSave != 0 && _configurationPage != null)
            {
                _configurationPage.SaveConfiguration(ref _configurationData);
            }
        }

        public void GetVersionInfo(out uint pVersion1, out uint pVersion2)
        {
            pVersion1 = 1;
            pVersion2 = 1;
        }

        public void GetControlDeviceSpecificInfo(ref CONFIGURATION_DATA pConfiguration, String currentDeviceID)
        {}

        #endregion
    }
}
