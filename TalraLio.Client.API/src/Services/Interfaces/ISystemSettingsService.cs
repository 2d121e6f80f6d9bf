/*
 * Supplies the features configuration as one FeaturesConfiguration object.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface ISystemSettingsService : IClientService
    {
        FeaturesConfiguration GetFeaturesConfiguration();
    }
}
