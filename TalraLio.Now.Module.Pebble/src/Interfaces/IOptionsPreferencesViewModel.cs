/*
 * Settings-page contract that exposes the desktop assistance switches, the icon WindowSize, and
 * whether retaining a persisted author is allowed and enabled.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interfaces;


namespace TalraLio.Now.Module.Pebble.Interfaces
{
    public interface IOptionsPreferencesViewModel : ISettingsContentViewModel
    {
        bool IsDesktopAssistanceEnabled { get; set; }

        bool IsDesktopAssistanceOnTop { get; set; }

        bool IsPersistAuthorAllowed { get; set; }

        bool IsPersistedAuthorEnabled { get; set; }

        WindowSize IconSize { get; set; }
    }
}
