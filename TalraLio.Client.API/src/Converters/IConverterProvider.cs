/*
 * Resolves converters by type parameters: the two-type overload gives a data-to-API converter, the
 * three-type overload one that also handles a service model.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    public interface IConverterProvider
    {
        IModelConverter<TDataModel, TApiModel> Get<TDataModel, TApiModel>()
            where TDataModel : IModel
            where TApiModel : class;

        IFullModelConverter<TDataModel, TApiModel, TServiceModel> Get<TDataModel, TApiModel, TServiceModel>()
            where TDataModel : IModel
            where TApiModel : class
            where TServiceModel : class;
    }
}
