namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// The settings window's content (implemented by <see cref="SettingsShell"/>): the module registers it as a
    /// container singleton and the toolbar / global interaction view models hand it to the settings popup.
    /// </summary>
    public interface ISettingsShell
    {
    }
}
