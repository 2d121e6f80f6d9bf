/*
 * Copies the same seven DataValue properties between the data model and the API model, one
 * direction per method, with no renaming or transformation.
 */
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;

namespace TalraLio.Client.API.Converters
{
    public class DataValueConverter : IModelConverter<Data.Model.DataValue, Model.DataValue>
    {
        /// <summary>
        /// Builds a new API object from the data object; a null model throws NullReferenceException
        /// at the first property read.
        /// </summary>
        public Model.DataValue ToApiModel(Data.Model.DataValue model)
        {
            var dataValue = new Model.DataValue
            {
                Id = model.Id,
                SourceId = model.SourceId,
                IdType = model.IdType,
                Value = model.Value,
                Order = model.Order,
                Local = model.Local,
                ParentId = model.ParentId
            };

            return dataValue;
        }

        /// <summary>
        /// Assigns the same seven properties in the reverse direction, so a property added to one
        /// method needs the matching line in the other.
        /// </summary>
        public Data.Model.DataValue ToDataModel(Model.DataValue serviceModel)
        {
            var dataValue = new Data.Model.DataValue
            {
                Id = serviceModel.Id,
                SourceId = serviceModel.SourceId,
                IdType = serviceModel.IdType,
                Value = serviceModel.Value,
                Order = serviceModel.Order,
                Local = serviceModel.Local,
                ParentId = serviceModel.ParentId
            };

            return dataValue;
        }
    }
}
