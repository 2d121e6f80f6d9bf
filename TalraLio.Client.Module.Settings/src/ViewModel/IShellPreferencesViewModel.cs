/*
 * Contract for two read-write flags that control how the hub minimises.
 */
namespace TalraLio.Client.Module.Settings.ViewModel
{
    internal interface IShellPreferencesViewModel
    {
        bool IsHideHubOnMinimiseEnabled { get; set; }
        bool IsMinimiseHubOnStartupEnabled { get; set; }
    }
}
