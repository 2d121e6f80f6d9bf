/*
 * Builds a cache SiteData row from the API's site data, covering encryption mode, instrumentation
 * key and company id, healthcare URLs and site type.
 */
using model = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public partial class SiteDataConverter
    {
        /// <summary>The reverse of ToApiModel: a null model maps to null.</summary>
        public Data.Model.SiteData ToDataModel(model.SiteData apiModel)
        {
            // Each of the six fields is copied as is, with no checks or conversion.
            return apiModel is null ? null : new Data.Model.SiteData
            {
                EncryptionMode = apiModel.EncryptionMode,
                InstrumentationKey = apiModel.InstrumentationKey,
                InstrumentationCompanyId = apiModel.InstrumentationCompanyId,
                HealthcareUiUrl = apiModel.HealthcareUiUrl,
                SiteType = apiModel.SiteType,
                HealthcareApiUrl = apiModel.HealthcareApiUrl
            };
        }
    }
}
