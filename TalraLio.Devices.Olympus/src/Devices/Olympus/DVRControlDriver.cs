using System;
using System.Runtime.InteropServices;
using TalraLio.GalveVex;
using TalraLio.Common.Devices.Configuration;
using TalraLio.Common.Devices.Layout;
using TalraLio.Devices.Olympus.Configuration;
using TalraLio.Devices.Olympus.Control;
using TalraLio.Interop2;

namespace TalraLio.Devices.Olympus;

/// <summary>
/// COM-visible control driver for handheld DVR recorders. The Guid is its COM class identity and
/// must stay fixed for existing registrations.
/// </summary>
[ComVisible(true)]
[Guid("A84C4443-0AE7-4A7B-A61F-18C2A697313B")]
public class DVRControlDriver : DeviceDriver, IBHCommandEvents, IBHConfiguration, IBHErrors
{
    private readonly IControlWorkerFactory _workerFactory;
    private readonly IConfigurationController _configController;
    private IControlWorker _controlWorker;

    /// <summary>
    ///     This constructor is called via COM.
    ///     It should only be called this way; please do not call it in code (other than for unit tests).
    /// </summary>
    public DVRControlDriver() :
        this(new ControlWorkerFactory(), new ConfigurationController())
    { }

    /// <summary>
    /// Injection constructor used by tests. The base receives a new layout processor, key mapper
    /// and configuration XML generator on every construction.
    /// </summary>
    internal DVRControlDriver(
        IControlWorkerFactory workerFactory,
        IConfigurationController configController) :
        base(new DeviceLayoutProcessor(),
             new KeyMapper(),
             new ConfigurationXmlGenerator())
    {
        _workerFactory = workerFactory;
        _configController = configController;
    }

    /// <summary>
    /// Same embedded layout resource as the recording microphone driver.
    /// </summary>
    protected override string XmlPath => "TalraLio.Devices.Olympus.Configuration.OlympusControlLayout.xml";
    protected override Type ResourceType => typeof(Properties.Resources);

    /// <summary>
    ///     Implements IBHCommandEvents::Connect
    ///     Enables communication with a recording device.
    ///     This method is called when the button server is launched.
    /// </summary>
    public void Connect(IBHCommand pICommand)
    {
        // Each Connect creates a fresh DVR worker, passing the terminal-client flag and EOL count
        // as read at this point.
        _controlWorker = _workerFactory.Create(DeviceType.DVR, _configController.IsTerminalClient, _configController.EolCount);
        _controlWorker.Connect(pICommand);
    }

    /// <summary>
    ///     Implements IBHCommandEvents::Disconnect
    /// </summary>
    public void Disconnect()
    {
        // Tolerates a call before Connect or a repeated call. Nulling the field stops later
        // commands from reaching a disconnected worker.
        _controlWorker?.Disconnect();
        _controlWorker = null;
    }

    /// <summary>
    ///     Implements IBHCommandEvents::OnButtonUp
    /// </summary>
    public void OnButtonUp(CommandType command)
    {
        // Up, down and command notifications are not told apart here; all go to OnRecorderCommand.
        // Nothing is sent while no worker exists.
        _controlWorker?.OnRecorderCommand(command);
    }
    /// <summary>
    ///     Implements  IBHCommandEvents::OnButtonDown
    /// </summary>
    public void OnButtonDown(CommandType command)
    {
        _controlWorker?.OnRecorderCommand(command);
    }

    /// <summary>
    /// Implements IBHCommandEvents::OnCommand
    /// </summary>
    public void OnCommand(CommandType command)
    {
        _controlWorker?.OnRecorderCommand(command);
    }

    /// <summary>
    ///     Implements IBHCommandEvents::OnPositionChanged
    /// </summary>
    public void OnPositionChanged(int Position)
    { }

    /// <summary>
    ///     Implements IBHCommandEvents::OnLengthChanged
    /// </summary>
    public void OnLengthChanged(int Length)
    { }

    /// <summary>
    ///     Implements IBHCommandEvents::OnStateChanged
    /// </summary>
    public void OnStateChanged(int Length, int Position, uint Volume, RecordingState VORState)
    { }

    #region IBHConfiguration

    /// <summary>
    ///     Implements IBHConfiguration::SetConfiguration
    /// </summary>
    public void SetConfiguration(ref CONFIGURATION_DATA pConfiguration)
    {
        // Configuration calls are delegated to the configuration controller with the same
        // arguments.
        _configController.SetConfiguration(ref pConfiguration);
    }

    /// <summary>
    ///     Implements IBHConfiguration::GetConfiguration
    /// </summary>
    public void GetConfiguration(ref CONFIGURATION_DATA pConfiguration)
    {
        _configController.GetConfiguration(ref pConfiguration);
    }

    /// <summary>
    ///     Implements IBHConfiguration::OnConfigChanged
    /// </summary>
    public void OnConfigChanged(int NotifyMsg, int Value)
    {
        _configController.OnConfigChanged(NotifyMsg, Value);
    }

    /// <summary>
    ///     Implements IBHConfiguration::CreateConfigDialog
    /// </summary>
    public void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds)
    {
        _configController.CreateConfigDialog(ref hwndParent, Bounds);
    }

    /// <summary>
    ///     Implements IBHConfiguration::DestroyConfigDialog
    /// </summary>
    public void DestroyConfigDialog()
    {
        _configController.DestroyConfigDialog();
    }

    /// <summary>
    ///     Implements IBHConfiguration::ShowWindow
    /// </summary>
    public void ShowWindow(int nCmdShow)
    {
        _configController.ShowWindow(nCmdShow);
    }

    /// <summary>
    ///     Implements IBHConfiguration::UpdateData
    /// </summary>
    public void UpdateData(int bSave)
    {
        _configController.UpdateData(bSave);
    }

    /// <summary>
    ///     Implements IBHConfiguration::GetVersionInfo
    /// </summary>
    public void GetVersionInfo(out uint pVersion1, out uint pVersion2)
    {
        _configController.GetVersionInfo(out pVersion1, out pVersion2);
    }

    /// <summary>
    ///     Implements IBHConfiguration::GetControlDeviceSpecificInfo
    /// </summary>
    public void GetControlDeviceSpecificInfo(ref CONFIGURATION_DATA pConfiguration, string currentDeviceID)
    {
        _configController.GetControlDeviceSpecificInfo(ref pConfiguration, currentDeviceID);
    }
    #endregion

    #region IBHErrors
    /// <summary>
    ///     Implements IBHErrors::GetMessageCount
    /// </summary>
    public void GetMessageCount(ref int pCount)
    { }

    /// <summary>
    ///     Implements IBHErrors::PopHead
    /// </summary>
    public void PopHead(ref string pDate, ref string pFile, ref int pLine, ref string pMessage, ref int pDisplayMsgBox)
    { }
    #endregion
}
