/*
 * Copies integration configurations from the service model to the data model, and from the data
 * model to the API model, passing IntegrationId and Config across unchanged. The plural methods
 * apply the single-item methods to each element of a sequence.
 */
using System.Collections.Generic;
using System.Linq;

using TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Converters
{
    using DataModel = TalraLio.Client.API.Data.Model;
    using ServiceModel = TalraLio.Services.Common.Model;
    using ApiModel = TalraLio.Client.API.Model;

    internal partial class IntegrationConfigurationConverter : IFullModelConverter<DataModel.IntegrationConfiguration, ApiModel.IntegrationConfiguration, IntegrationConfig>
    {
        public ApiModel.IntegrationConfiguration ToApiModel(DataModel.IntegrationConfiguration model)
        {
            // A null data model yields null rather than throwing, so a null entry in a sequence
            // comes out as a null entry.
            return model is null ? null : new ApiModel.IntegrationConfiguration
                {
                    IntegrationId = model.IntegrationId,
                    Config = model.Config
                };
        }

        public DataModel.IntegrationConfiguration ToDataModel(IntegrationConfig serviceModel)
        {
            return serviceModel is null ? null : new DataModel.IntegrationConfiguration
                {
                    IntegrationId = serviceModel.IntegrationId,
                    Config = serviceModel.Config
                };
        }
        
        public IEnumerable<DataModel.IntegrationConfiguration> ToDataModels(IEnumerable<IntegrationConfig> serviceModels)
        {
            // Select is deferred, so each conversion runs only when the result is enumerated. A
            // null sequence throws an ArgumentNullException instead of returning null.
            return serviceModels.Select(ToDataModel);
        }

        public IEnumerable<ApiModel.IntegrationConfiguration> ToApiModels(IEnumerable<DataModel.IntegrationConfiguration> dataModels)
        {
            return dataModels.Select(ToApiModel);
        }
    }
}
