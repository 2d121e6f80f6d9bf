/*
 * Reads device settings XML and passes the controls it describes to the given factory.
 */
using TalraLio.Client.Module.Recorder.Helpers.ControlBuilders;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IDeviceSettingsParser
    {
        void GetControlsForXml(string xml, IControlFactory controlFactory);
    }
}
