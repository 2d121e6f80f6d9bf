using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Window UI settings: read, defaults, save.
    /// </summary>
    public interface IUISettingsHelper
    {
        UISettings GetUISettingsForWindow(Guid windowGuid);

        void SaveAll();

        void RegisterDefaultSettings(Guid windowId, UISettingDefaultBehaviour defaultBehaviour);
    }
}
