using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Wrappers
{
    /// <summary>
    /// Command has a configuration interface so this is a wrapper. Note that in configuration
    /// related methods the location of the in/out param changes.
    /// </summary>
    public interface IBHConfigurationWrapper
    {
        void SetConfiguration(ref CONFIGURATION_DATA pConfiguration);

        void GetConfiguration(ref CONFIGURATION_DATA pConfiguration);

        void OnConfigChanged(int NotifyMsg, int Value);

        void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds);

        void DestroyConfigDialog();

        void ShowWindow(int nCmdShow);

        void UpdateData(int bSave);

        void GetVersionInfo(out uint pVersion1, out uint pVersion2);

        void GetControlDeviceSpecificInfo(ref CONFIGURATION_DATA pConfiguration, string currentDeviceID);

        /// <summary>
        /// Overload that takes settings from the helper rather than from a structure.
        /// </summary>
        void SetConfiguration(IBHConfigurationHelper2 configurationHelper);

        /// <summary>
        /// Releases the underlying COM object through IMarshal so that it can be tested.
        /// </summary>
        void ReleaseComObject(IMarshal marshal);
    }
}
