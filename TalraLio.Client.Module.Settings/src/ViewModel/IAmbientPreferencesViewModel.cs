/*
 * Contract for a view model exposing one read-write flag, HCDefaultToAmbient.
 */
namespace TalraLio.Client.Module.Settings.ViewModel
{
    internal interface IAmbientPreferencesViewModel
    {
        bool HCDefaultToAmbient { get; set; }
    }
}
