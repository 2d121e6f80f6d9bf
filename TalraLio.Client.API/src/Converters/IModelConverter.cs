/*
 * Two-way conversion between a data model implementing IModel and a reference-type API model.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    public interface IModelConverter<TDataModel, TApiModel> 
        where TDataModel : IModel
        where TApiModel : class
    {
        TApiModel ToApiModel(TDataModel model);
        TDataModel ToDataModel(TApiModel apiModel);
    }
}
