/*
 * Looks up a named app setting for the log file listeners.
 */
namespace TalraLio.Diagnostics
{
    public interface ILogFileListenerConfigProvider
    {
        string GetAppSetting(string settingName);
    }
}
