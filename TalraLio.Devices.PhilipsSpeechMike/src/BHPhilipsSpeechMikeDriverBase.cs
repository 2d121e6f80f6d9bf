/*
 * Acts as the COM-facing device driver for SpeechMike hardware: the host gives it configuration,
 * asks it to show a settings page, and connects it to a command sink. Connect builds a SpeechMike
 * control and event wrapper and picks a worker by the stored Citrix setting. That worker turns
 * device button events into host commands and host commands into LED states. One
 * CONFIGURATION_DATA field is shared by SetConfiguration, the settings page and Connect. The
 * settings page exists only between CreateConfigDialog and DestroyConfigDialog, and ShowWindow and
 * UpdateData do nothing outside that span.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TalraLio.GalveVex;
using TalraLio.Common.Devices;
using TalraLio.Common.Devices.Configuration;
using TalraLio.Common.Devices.Layout;
using TalraLio.Devices.PhilipsSpeechMike.Configuration;
using TalraLio.Interop2;
using PIA.SpMikeCtrl;
using Resources = TalraLio.Devices.PhilipsSpeechMike.Resources;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    public abstract class BHPhilipsSpeechMikeDriverBase : DeviceDriver, IBHCommandEvents, IBHConfiguration, IBHErrors
    {
        /// <summary>
        /// Hands the base its layout processor, the SpeechMike key mapper and the configuration XML
        /// generator; the subclasses add only the layout path.
        /// </summary>
        protected BHPhilipsSpeechMikeDriverBase()
            : base(new DeviceLayoutProcessor(), new PhillipsKeyMapper(), new PhilipsConfigurationXmlGenerator())
        {
        }

        private PhilipsDriverWorkerBase _philipsDriverWorker;
        private ConfigurationPage _configurationPage;
        private SpeechMikeEventWrapper _mikeWrapper;
        /// <summary>
        /// The single stored copy of the host configuration, written by SetConfiguration and
        /// UpdateData and read by Connect, GetConfiguration and the settings page.
        /// </summary>
        private CONFIGURATION_DATA _configurationData;
        private IntPtr _parentHandle;
        
        #region CitrixChildWindow Helpers

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        #endregion

        protected override Type ResourceType
        {
            get { return typeof(Resources); }
        }

        #region IBHCommandEvents Members

        /// <summary>
        /// Each call creates a new SpeechMike control and passes that same instance to the worker
        /// both directly and inside the wrapper, so the worker can drive it and receive its button
        /// events. The worker type and EOL threshold come from the last SetConfiguration, so that
        /// call must come first to take effect.
        /// </summary>
        public void Connect(IBHCommand pICommand)
        {
            SpeechMikeControlClass speechMikeControl = new SpeechMikeControlClass();
            _mikeWrapper = new SpeechMikeEventWrapper(speechMikeControl);  
            // Only TerminalClient (2) selects the queued, thread-based worker; Client (0),
            // TerminalServer (1) and any other value get the Invoke-based worker.
            if (_configurationData.CitrixConfiguration == (uint) EConfigType.TerminalClient)
            {
                _philipsDriverWorker = new PhilipsDriverWorkerTerminalClient(pICommand, speechMikeControl, _mikeWrapper,
                                                                             new EOLTimer(), _configurationData.SM_EOL);
            }
            else
            {
                _philipsDriverWorker = new PhilipsDriverWorkerClient(pICommand, speechMikeControl, _mikeWrapper, new EOLTimer(),
                                                      _configurationData.SM_EOL);
            }
        }

        /// <summary>
        /// Shutdown runs before Dispose, so the LEDs are turned off and the device is released
        /// while the command callback is still held; both calls are skipped if Connect never ran.
        /// </summary>
        public void Disconnect()
        {
            if (_philipsDriverWorker != null)
            {
                _philipsDriverWorker.Shutdown();
                _philipsDriverWorker.Dispose();
            }

            if (_mikeWrapper != null)
            {
                _mikeWrapper.ReleaseEvents();
            }
        }

        /// <summary>
        /// Copies back only SM_EOL and ControlDeviceSpecificInfo; every other field of the caller's
        /// structure keeps the value it was passed in with.
        /// </summary>
        public void GetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            pConfiguration.SM_EOL = _configurationData.SM_EOL;
            pConfiguration.ControlDeviceSpecificInfo = _configurationData.ControlDeviceSpecificInfo;
        }

        public void SetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            _configurationData = pConfiguration;
        }

        /// <summary>
        /// OnCommand, OnButtonDown and OnButtonUp all feed the same OnRecorderCommand, so LED
        /// handling does not tell them apart; before Connect they are ignored.
        /// </summary>
        public void OnCommand(CommandType command)
        {
            if (_philipsDriverWorker != null)
                _philipsDriverWorker.OnRecorderCommand(command);
        }

        public void OnButtonDown(CommandType command)
        {
            if (_philipsDriverWorker != null)
                _philipsDriverWorker.OnRecorderCommand(command);
        }

        public void OnButtonUp(CommandType command)
        {
            if (_philipsDriverWorker != null)
                _philipsDriverWorker.OnRecorderCommand(command);
        }

        /// <summary>
        /// Refreshes the page from the stored configuration on every call; show codes other than
        /// SW_HIDE and SW_SHOW only refresh and leave visibility unchanged.
        /// </summary>
        public new void ShowWindow(int nCmdShow)
        {
            if (_configurationPage != null)
            {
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

        /// <summary>
        /// A nonzero bSave copies the page's values into the stored configuration; zero leaves the
        /// stored configuration as it is.
        /// </summary>
        public new void UpdateData(int bSave)
        {
            if (bSave != 0)
            {
                if (_configurationPage != null)
                {
                    _configurationPage.SaveConfiguration(ref _configurationData);
                }
            }
        }

        public void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds)
        {
            _parentHandle = GetParentAsHandle(ref hwndParent);

            _configurationPage = new ConfigurationPage();
            _configurationPage.Visible = false;
            _configurationPage.SetConfiguration(_configurationData);

            // The configuration form is getting created as a child of a non-existent
            // window, Attempting to reparent it to the window handled passed in.
            SetParent(_configurationPage.Handle, _parentHandle);

            // Converts RECT edges to a size: left 10, top 20, right 210, bottom 120 gives a 200 by
            // 100 page placed at (10, 20).
            _configurationPage.Bounds = new Rectangle(Bounds.left, Bounds.top,
                                                      Bounds.right - Bounds.left,
                                                      Bounds.bottom - Bounds.top);
        }

        /// <summary>
        /// Clears the field after disposing, so ShowWindow and UpdateData become no-ops until the
        /// next CreateConfigDialog.
        /// </summary>
        public void DestroyConfigDialog()
        {
            if (_configurationPage != null)
            {
                _configurationPage.Visible = false;
                _configurationPage.Dispose();
                _configurationPage = null;
            }
        }

        /// <summary>
        /// Get the handle as an IntPtr from the passed in parameter.
        /// </summary>
        private IntPtr GetParentAsHandle(ref _RemotableHandle hwndParent)
        {
            IntPtr result;
            unsafe
            {
                // The fixed statement pins the ref argument so its address can be taken, and that
                // address is what the returned IntPtr wraps.
                fixed (_RemotableHandle* hWnd = &hwndParent)
                    result = new IntPtr(hWnd);
            }
            return result;
        }

        /// <summary>
        /// Recorder length, position and state notifications are accepted and ignored; the LEDs are
        /// driven only through the command callbacks.
        /// </summary>
        public void OnLengthChanged(int Length)
        {
        }

        public void OnPositionChanged(int Position)
        {
        }

        public void OnStateChanged(int Length, int Position, uint Volume, RecordingState VORState)
        {
        }

        public void GetControlDeviceSpecificInfo(ref CONFIGURATION_DATA pConfiguration, string currentDeviceID)
        {
        }
        #endregion

        #region IBHErrors Members

        public void OnConfigChanged(int NotifyMsg, int Value)
        {
        }
        #endregion

        public void GetMessageCount(ref int pCount)
        {
        }

        public void PopHead(ref string pDate, ref string pFile, ref int pLine, ref string pMessage, ref int pDisplayMsgBox)
        {
        }

        public void GetVersionInfo(out uint pVersion1, out uint pVersion2)
        {
            pVersion1 = 1;
            pVersion2 = 1;
        }

        /// <summary>
        /// Implicit values Client 0, TerminalServer 1 and TerminalClient 2, compared against
        /// CitrixConfiguration in Connect.
        /// </summary>
        private enum EConfigType : uint
        {
            Client,
            TerminalServer,
            TerminalClient
        }
    }
}
