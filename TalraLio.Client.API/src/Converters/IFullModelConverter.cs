/*
 * Extends the data/API converter with conversions between data and service models, plus batch
 * forms from service to data models and from data to API models.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    public interface IFullModelConverter<TDataModel, TApiModel, TServiceModel> : IModelConverter<TDataModel, TApiModel>
        where TDataModel : IModel
        where TApiModel : class
        where TServiceModel : class
    {
        TDataModel ToDataModel(TServiceModel serviceModel);
        TServiceModel ToServiceModel(TDataModel dataModel);

        IEnumerable<TDataModel> ToDataModels(IEnumerable<TServiceModel> serviceModels);
        IEnumerable<TApiModel> ToApiModels(IEnumerable<TDataModel> dataModels);
    }
}
