/*
 * Copies licence state (ApplicationId and IsLicensed) between the data model and the API model in
 * both directions. The two methods mirror each other exactly, so a round trip returns equal
 * values.
 */
using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public class ClientApplicationLicenceStateConverter : IModelConverter<Data.Model.ClientApplicationLicenceState, ClientApplicationLicenceState>
    {
        public ClientApplicationLicenceState ToApiModel(Data.Model.ClientApplicationLicenceState model)
        {
            // A null argument is rejected with ArgumentNullException in both directions rather
            // than being mapped to null.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new ClientApplicationLicenceState
            {
                ApplicationId = model.ApplicationId,
                IsLicensed = model.IsLicensed,
            };
        }

        public Data.Model.ClientApplicationLicenceState ToDataModel(ClientApplicationLicenceState apiModel)
        {
            if (apiModel == null)
            {
                throw new ArgumentNullException(nameof(apiModel));
            }

            return new Data.Model.ClientApplicationLicenceState
            {
                ApplicationId = apiModel.ApplicationId,
                IsLicensed = apiModel.IsLicensed,
            };
        }
    }
}
