/*
 * Copies a form control property's Id, FormControlId, PropertyName and Value between the
 * data-model and API-model types, creating a new object on each call. It has no nested members and
 * needs no other converter.
 */
namespace TalraLio.Client.API.Converters
{
    public class FormControlPropertyConverter : IModelConverter<Data.Model.FormControlProperty, Model.FormControlProperty>
    {
        public Model.FormControlProperty ToApiModel(Data.Model.FormControlProperty property)
        {
            return new Model.FormControlProperty
            {
                Id = property.Id,
                FormControlId = property.FormControlId,
                PropertyName = property.PropertyName,
                Value = property.Value
            };
        }

        /// <summary>
        /// Copies the same four members in reverse, so a round trip keeps them unchanged.
        /// </summary>
        public Data.Model.FormControlProperty ToDataModel(Model.FormControlProperty property)
        {
            return new Data.Model.FormControlProperty
            {
                Id = property.Id,
                FormControlId = property.FormControlId,
                PropertyName = property.PropertyName,
                Value = property.Value
            };
        }
    }
}
