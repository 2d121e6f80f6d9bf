using System;

using model = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    /// <summary>
    /// Converter for SiteData to/from the api model
    /// </summary>
    public partial class SiteDataConverter :
        IModelConverter<Data.Model.SiteData, model.SiteData>
    {
        /// <summary>
        /// Convert a site data domain model to it's corresponding Client API model.
        /// </summary>
        public model.SiteData ToApiModel(Data.Model.SiteData model)
        {
            // A null site record maps to null, not an exception.
            return model is null ? null : new model.SiteData
            {
                SiteId = model.SiteId,
                EncryptionMode = model.EncryptionMode,
                InstrumentationKey = model.InstrumentationKey,
                InstrumentationCompanyId = model.InstrumentationCompanyId,
                HealthcareUiUrl = model.HealthcareUiUrl,
                SiteType = model.SiteType,
                HealthcareApiUrl = model.HealthcareApiUrl 
            };
        }
    }
}
