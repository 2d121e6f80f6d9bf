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
/// COM-visible control driver for recording microphones. The Guid is its COM class identity, so
/// registrations depend on it staying fixed.
/// </summary>
[ComVisible(true)]
[Guid("F0715E68-2B0C-4786-81EA-168E773F7CD5")]
public class RecMicControlDriver : DeviceDriver, IBHCommandEvents, IBHConfiguration, IBHErrors
{
    private readonly IControlWorkerFactory _workerFactory;
    private readonly IConfigurationController _configController;
    private IControlWorker _controlWorker;

    /// <summary>
    ///     This constructor is called via COM.
    ///     It should only be called this way; please do not call it in code (other than for unit tests).
    /// </summary>
    public RecMicControlDriver() :
        this(new ControlWorkerFactory(), new ConfigurationController())
    { }

    /// <summary>
    /// Lets tests inject the worker factory and the configuration controller. The base class always
    /// gets a new layout processor, key mapper and XML generator.
    /// </summary>
    internal RecMicControlDriver(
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
    /// Manifest resource name of the layout XML. The DVR control driver names the same resource.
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
        // A new worker is built on every Connect, with the terminal-client and EOL values the
        // controller holds at that moment.
        _controlWorker = _workerFactory.Create(DeviceType.RecMic, _configController.IsTerminalClient, _configController.EolCount);
        _controlWorker.Connect(pICommand);
    }

    /// <summary>
    ///     Implements IBHCommandEvents::Disconnect
    /// </summary>
    public void Disconnect()
    {
        // Safe before Connect or when called twice. Clearing the field makes later button events
        // no-ops.
        _controlWorker?.Disconnect();
        _controlWorker = null;
    }

    /// <summary>
    ///     Implements IBHCommandEvents::OnButtonUp
    /// </summary>
    public void OnButtonUp(CommandType command)
    {
        // Button up, button down and command events all reach the same worker call, so the worker
        // sees only the command value. Events before Connect or after Disconnect are dropped.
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
        // All configuration calls pass through unchanged to the configuration controller.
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
