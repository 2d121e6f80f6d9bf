/*
 * Wraps one command COM object together with the security, configuration and device-events views
 * taken from it at construction. Most methods forward straight to the matching interface. The
 * additions are ConfigureFile, which picks New or Open; LoadControlDevice, which reads
 * configuration from a previously supplied helper and connects the device; and the password
 * methods, which turn COM failures into false. A helper must be set through
 * SetConfiguration(IBHConfigurationHelper2) before LoadControlDevice does anything.
 */
using TalraLio.Interop2;
using System;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Audio.Helpers;

namespace TalraLio.Client.Audio.Wrappers
{
    public class BHCommandWrapper : IBHCommandWrapper, IBHSecurityWrapper, IBHConfigurationWrapper
    {
        private readonly IBHCommand _command;
        private readonly IBHDeviceEvents _deviceEvents;

        // using the command as the base configuration as we don't know what is being used at this point.
        private readonly IBHSecurity3 _security;
        private readonly IBHConfiguration _configuration;
        private IBHConfigurationHelper2 _configurationHelper;

        /// <summary>
        /// The three views are fetched once here and reused by every later call.
        /// </summary>
        public BHCommandWrapper(IBHCommand command)
        {
            _command = command;
            _security = command.AsSecurity();
            _configuration = command.AsConfiguration();
            _deviceEvents = command.AsDeviceEvents();
        }
        #region IBHCommand implementation

        public void Open(string bstrFile)
        {
            _command.Open(bstrFile);
        }

        public void New(string bstrFile)
        {
            _command.New(bstrFile);
        }

        public void Close()
        {
            _command.Close();
        }

        public void DoButtonDown(CommandType command)
        {
            _command.DoButtonDown(command);
        }
        public void DoButtonUp(CommandType command)
        {
            _command.DoButtonUp(command);
        }
        public void DoCommand(CommandType command)
        {
            _command.DoCommand(command);
        }
        public void RegisterCommandEventHandler(IBHCommandEvents pIEvents)
        {
            _command.RegisterCommandEventHandler(pIEvents);
        }
        public void UnregisterCommandEventHandler(IBHCommandEvents pIEvents)
        {
            _command.UnregisterCommandEventHandler(pIEvents);
        }
        public void GetLength(ref int pLength)
        {
            _command.GetLength(ref pLength);
        }
        
        public void SetPosition(int Position)
        {
            _command.SetPosition(Position);
        }
        public void GetPosition(ref int pPosition)
        {
            _command.GetPosition(ref pPosition);
        }
        public void GetState(ref int pLength, ref int pPosition, ref int pVolume, ref RecordingState pVORState)
        {
            _command.GetState(ref pLength, ref pPosition, ref pVolume, ref pVORState);
        }
        public void SetReadOnly(int newVal)
        {
            _command.SetReadOnly(newVal);
        }
        public void GetReadOnly(ref int pVal)
        {
            _command.GetReadOnly(ref pVal);
        }
        public void Import()
        {
            _command.Import();
        }
        public void Export()
        {
            _command.Export();
        }
        public void ImportFile(string FromFile, string ToFile)
        {
            _command.ImportFile(FromFile, ToFile);
        }
        #endregion

        #region IBHSecurity3 Implementation
        public void SetSecureSiteDetails(Byte[] encryptionId, int encryptionMode)
        {
            _security.SetSecureSiteDetails(encryptionId, encryptionMode);
        }
        #endregion IBHSecurity3 implementation


        #region IBHConfiguration implementation

        public void SetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            _configuration.SetConfiguration(ref pConfiguration);
        }
        public void GetConfiguration(ref CONFIGURATION_DATA pConfiguration)
        {
            _configuration.GetConfiguration(ref pConfiguration);

        }
        public void OnConfigChanged(int NotifyMsg, int Value)
        {
            _configuration.OnConfigChanged(NotifyMsg, Value);
        }
        public void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds)
        {
            _configuration.CreateConfigDialog(ref hwndParent, Bounds);
        }
        public void DestroyConfigDialog()
        {
            _configuration.DestroyConfigDialog();
        }
        public void ShowWindow(int nCmdShow)
        {
            _configuration.ShowWindow(nCmdShow);
        }
        public void UpdateData(int bSave)
        {
            _configuration.UpdateData(bSave);
        }

        public void GetVersionInfo(out uint pVersion1, out uint pVersion2)
        {
            _configuration.GetVersionInfo(out pVersion1, out pVersion2);
        }

        public void GetControlDeviceSpecificInfo(ref CONFIGURATION_DATA pConfiguration, string currentDeviceID)
        {
            _configuration.GetControlDeviceSpecificInfo(ref pConfiguration, currentDeviceID);

        }

        /// <summary>
        /// Stores the helper for LoadControlDevice. If the helper also implements
        /// IBHConfigurationHelper3, it is given this object's configuration view as well. Passing
        /// null clears the stored helper, after which LoadControlDevice does nothing.
        /// </summary>
        public void SetConfiguration(IBHConfigurationHelper2 configurationHelper)
        {
            _configurationHelper = configurationHelper;
            if(_configurationHelper is IBHConfigurationHelper3 configurationHelper3)
            {
                configurationHelper3.SetConfiguration(_configuration);
            }
        }
        #endregion IBHConfiguration implementation

        #region IBHCommandWrapper implementation

        /// <summary>
        /// Only the command object is passed to the marshaller here; the views fetched from it in
        /// the constructor are not.
        /// </summary>
        public void ReleaseComObject(IMarshal marshal)
        {           
            marshal.ReleaseComObject(_command);
        }

        /// <summary>
        /// A true newFile creates the file at filePath through New, and false opens it through
        /// Open. Exactly one of the two calls is made.
        /// </summary>
        public void ConfigureFile(string filePath, bool newFile)
        {
            if(newFile)
            {
                _command.New(filePath);
                return;
            }
            _command.Open(filePath);
        }

        /// <summary>
        /// Does nothing unless the device-events view exists and a helper has been set. Otherwise a
        /// fresh CONFIGURATION_DATA is filled by the helper and passed to ConnectDevice.
        /// </summary>
        public void LoadControlDevice()
        {
            if (_deviceEvents != null && _configurationHelper != null)
            {
                CONFIGURATION_DATA configurationData = new CONFIGURATION_DATA();
                _configurationHelper.GetConfiguration(
                    ref configurationData);

                _deviceEvents.ConnectDevice(ref configurationData);
            }
        }
        #endregion IBHCommandWrapper implementation

        #region IBHSecurityWrapper implementation

        /// <summary>
        /// Works only when the security view also implements IBHSecurity, and returns false without
        /// a call otherwise. The flag is sent as 1 or 0 with null as the second argument. A
        /// COMException becomes false, while other exceptions propagate.
        /// </summary>
        public bool SetPasswordProtected(bool isSecuring)
        {
            if (_security is IBHSecurity secure)
            {
                var securing = isSecuring ? 1 : 0;
                try
                {
                    secure.SetPasswordProtected(securing, null);
                    return true;

                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Any non-zero result counts as protected, and the result is false when IBHSecurity is not
        /// available. Unlike the other two methods, this one does not catch COM errors.
        /// </summary>
        public bool IsPasswordProtected()
        {
            if (_security is IBHSecurity secure)
            {
                var result = 0;
                secure.GetPasswordProtected(ref result);
                return result != 0;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the COM call returns without throwing. A COMException gives
        /// false, and so does a missing IBHSecurity interface.
        /// </summary>
        public bool CheckPassword(string password)
        {
            if (_security is IBHSecurity secure)
            {
                try
                {
                    secure.CheckPassword(password);
                    return true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return false;
                }
            }

            return false;
        }

        #endregion IBHSecurityWrapper implementation        
    }
}
