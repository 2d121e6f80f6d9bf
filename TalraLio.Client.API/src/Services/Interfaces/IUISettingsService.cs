/*
 * Reads UI settings by window Guid and writes a batch of settings in one call.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Services.Interfaces
{
    using Model;

    public interface IUISettingsService : IClientService
    {
        UISettings GetById(Guid windowGuid);

        void UpdateUISettings(IEnumerable<UISettings> settings);
    }
}
