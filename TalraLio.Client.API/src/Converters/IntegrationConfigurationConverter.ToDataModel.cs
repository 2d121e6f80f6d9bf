/*
 * Copies an integration's id and config between the API model, the cache row and the service's
 * IntegrationConfig, with null mapping to null each way.
 */
using TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Converters
{
    using DataModel = TalraLio.Client.API.Data.Model;
    using ApiModel = TalraLio.Client.API.Model;

    internal partial class IntegrationConfigurationConverter
    {
        public DataModel.IntegrationConfiguration ToDataModel(ApiModel.IntegrationConfiguration apiModel)
        {
            return apiModel is null ? null : new DataModel.IntegrationConfiguration
                {
                    IntegrationId = apiModel.IntegrationId,
                    Config = apiModel.Config
                };
        }

        /// <summary>
        /// This starts from the cache row, so a caller holding an API model converts it with
        /// ToDataModel first.
        /// </summary>
        public IntegrationConfig ToServiceModel(DataModel.IntegrationConfiguration dataModel)
        {
            return dataModel is null ? null : new IntegrationConfig
                {
                    IntegrationId = dataModel.IntegrationId,
                    Config = dataModel.Config
                };
        }
    }
}
