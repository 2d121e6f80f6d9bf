using System;
using model = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public partial class PriorityConverter
    {
        /// <summary>
        /// The reverse of ToApiModel for the priority's own fields (Order goes back to SortOrder);
        /// the display texts live in language text rows and are not written here.
        /// </summary>
        public Data.Model.Priority ToDataModel(model.Priority apiModel)
        {
            if (apiModel == null)
            {
                throw new ArgumentNullException(nameof(apiModel));
            }

            return new Data.Model.Priority
                {
                    Id = apiModel.Id,
                    Colour = apiModel.Colour,
                    IsDefault = apiModel.IsDefault,
                    IsHighest = apiModel.IsHighest,
                    SortOrder = apiModel.Order,
                    EscalateType = apiModel.EscalateType
                };
        }
    }
}
