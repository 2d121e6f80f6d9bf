/*
 * Turns a data-model priority into the Client API priority by rejecting null input and copying its
 * fields. LanguageText and DescriptionText are turned into strings with ToString.
 */
using System;
using model = TalraLio.Client.API.Model;
using TalraLio.Client.API.Configuration;

namespace TalraLio.Client.API.Converters
{
    /// <summary>
    /// Converter for Priority to/from the api model
    /// </summary>
    public partial class PriorityConverter : IModelConverter<Data.Model.Priority, model.Priority>
    {
        /// <summary>
        /// Convert a domain model priority to the corresponding Client API priority
        /// </summary>
        public model.Priority ToApiModel(Data.Model.Priority model)
        {
            if (model == null)
            {
                // Null input throws here instead of mapping to null, so callers must always pass a
                // priority.
                throw new ArgumentNullException(nameof(model));
            }

            return ConvertPriority(model);
        }

        private model.Priority ConvertPriority(Data.Model.Priority model)
        {
            var displayName = model.LanguageText;
            var description = model.DescriptionText;

            // A null LanguageText or DescriptionText becomes an empty string, so DisplayName and
            // Description are never null. SortOrder is exposed under the name Order.
            return new model.Priority
                {
                    Id = model.Id,
                    DisplayName = displayName == null ? string.Empty : displayName.ToString(),
                    Colour = model.Colour,
                    Description = description == null ? string.Empty : description.ToString(),
                    IsDefault = model.IsDefault,
                    IsHighest = model.IsHighest,
                    Order = model.SortOrder,
                    EscalateType = model.EscalateType
                };
        }
    }
}
