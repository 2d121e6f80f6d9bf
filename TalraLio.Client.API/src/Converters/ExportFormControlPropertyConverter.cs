/*
 * Copies a form control property's Id, FormControlId, PropertyName and Value between the export
 * model and the API model. Both directions are plain field copies, so export and import stay
 * symmetric.
 */
using ApiModel = TalraLio.Client.API.Model.FormControlProperty;
using ExportModel = TalraLio.Client.API.Model.Export.FormControlProperty;

namespace TalraLio.Client.API.Converters
{
    public class ExportFormControlPropertyConverter : IExportModelConverter<ExportModel, ApiModel>
    {
        public ApiModel ToApiModel(ExportModel property)
        {
            // No null check is made, so a null property throws NullReferenceException on the first
            // field read.
            return new ApiModel
            {
                Id = property.Id,
                FormControlId = property.FormControlId,
                PropertyName = property.PropertyName,
                Value = property.Value
            };
        }

        public ExportModel ToExportModel(ApiModel property)
        {
            return new ExportModel
            {
                Id = property.Id,
                FormControlId = property.FormControlId,
                PropertyName = property.PropertyName,
                Value = property.Value
            };
        }
    }
}
