/*
 * Give each recorder-control class a managed interface, so that new X() creates the COM object and
 * returns it through its default interface. ComImport marks each as an existing COM type, Guid
 * repeats the default interface's IID, and CoClass names the class to instantiate. Several
 * declarations share one GUID because they share a default interface, so they differ only in the
 * class they create.
 */
namespace TalraLio.Interop2
{
    using System.Runtime.InteropServices;

    // The coclass interfaces of the recorder control's type library (TorviRa), which the
    // *Class declarations of this part implement: each is the class's default interface, under
    // that interface's IID, with CoClass naming the class "new X()" creates.

    [ComImport, Guid("5B6482FE-62BC-4F9D-ADFB-5035160E97AF"), CoClass(typeof(ASCMCIDriverClass))]
    public interface ASCMCIDriver : IBHCommandEvents
    {
    }

    /// <summary>
    /// new BHCommsProtocol() builds BHCommsProtocolClass and hands it back typed as this interface,
    /// exposing IBHCommsProtocol's members.
    /// </summary>
    [ComImport, Guid("53159716-037F-4B7F-9A60-AB2B315269C6"), CoClass(typeof(BHCommsProtocolClass))]
    public interface BHCommsProtocol : IBHCommsProtocol
    {
    }

    [ComImport, Guid("D9E1014A-261D-475E-9040-2425AF7B316D"), CoClass(typeof(BHConfigurationClass))]
    public interface BHConfiguration : IBHConfiguration
    {
    }

    [ComImport, Guid("0FEFFC98-A31C-4103-A1D5-4F7C01228F9F"), CoClass(typeof(BHConfigurationControlClass))]
    public interface BHConfigurationControl : IBHConfigurationControl
    {
    }

    [ComImport, Guid("B0A4ADFA-A5FB-4AF2-BA9E-C28CAE1D2D52"), CoClass(typeof(BHConfigurationEventsClass))]
    public interface BHConfigurationEvents : IBHConfigurationEvents2
    {
    }

    [ComImport, Guid("E54DF5EF-FCF8-4AA5-ABBD-98CDCA79263D"), CoClass(typeof(BHConfigurationHelperClass))]
    public interface BHConfigurationHelper : IBHConfigurationHelper2
    {
    }

    /// <summary>
    /// The error handler's default interface is IBHErrorConfiguration, so that is all a
    /// BHErrorHandler reference shows.
    /// </summary>
    [ComImport, Guid("3231C8A2-6E09-4553-9715-3E1F30F8AD5D"), CoClass(typeof(BHErrorHandlerClass))]
    public interface BHErrorHandler : IBHErrorConfiguration
    {
    }

    /// <summary>
    /// MCIDriver and SerialFPDriver carry ASCMCIDriver's IID, since all three wrap
    /// IBHCommandEvents; only the CoClass decides which driver new creates.
    /// </summary>
    [ComImport, Guid("5B6482FE-62BC-4F9D-ADFB-5035160E97AF"), CoClass(typeof(MCIDriverClass))]
    public interface MCIDriver : IBHCommandEvents
    {
    }

    [ComImport, Guid("5B6482FE-62BC-4F9D-ADFB-5035160E97AF"), CoClass(typeof(SerialFPDriverClass))]
    public interface SerialFPDriver : IBHCommandEvents
    {
    }

    [ComImport, Guid("D0038257-4880-4387-9879-8D686F3FE47F"), CoClass(typeof(BHMapperClass))]
    public interface BHMapper : IBHCommand
    {
    }

    /// <summary>
    /// BHMapper, SELMERIAFile and BHFilter likewise share IBHCommand's IID.
    /// </summary>
    [ComImport, Guid("D0038257-4880-4387-9879-8D686F3FE47F"), CoClass(typeof(SELMERIAFileClass))]
    public interface SELMERIAFile : IBHCommand
    {
    }

    [ComImport, Guid("BCE842EF-5BB5-4884-96D3-7D0BB5E68AB2"), CoClass(typeof(BHMixerClass))]
    public interface BHMixer : IBHMixer
    {
    }

    [ComImport, Guid("B08D360E-5D6E-44C8-8A42-8FF14A6EA824"), CoClass(typeof(BHPasswordManagerClass))]
    public interface BHPasswordManager : IBHPasswordRegistration
    {
    }

    [ComImport, Guid("B30E0D87-80BC-4A24-BC2C-7AAB6B825BFE"), CoClass(typeof(BHPlaybackDeviceClass))]
    public interface BHPlaybackDevice : IBHSoundDevice
    {
    }

    /// <summary>
    /// Playback and recording devices share IBHSoundDevice's IID; new picks the device class.
    /// </summary>
    [ComImport, Guid("B30E0D87-80BC-4A24-BC2C-7AAB6B825BFE"), CoClass(typeof(BHRecordingDeviceClass))]
    public interface BHRecordingDevice : IBHSoundDevice
    {
    }

    [ComImport, Guid("D0038257-4880-4387-9879-8D686F3FE47F"), CoClass(typeof(BHFilterClass))]
    public interface BHFilter : IBHCommand
    {
    }

    /// <summary>
    /// Combining IBHRecorderCtrl with the event interface lets one reference both call the control
    /// and attach its event handlers.
    /// </summary>
    [ComImport, Guid("7F9A062E-311A-472C-9FB7-C8238B8CDCD0"), CoClass(typeof(BHRecorderCtrlClass))]
    public interface BHRecorderCtrl : IBHRecorderCtrl, _IBHRecorderCtrlEvents_Event
    {
    }

    /// <summary>
    /// The event side of the recorder control (source interface _IBHRecorderCtrlEvents); the
    /// event provider connects handlers to the control's connection point.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IBHRecorderCtrlEvents), typeof(_IBHRecorderCtrlEvents_EventProvider))]
    public interface _IBHRecorderCtrlEvents_Event
    {
    }
}
