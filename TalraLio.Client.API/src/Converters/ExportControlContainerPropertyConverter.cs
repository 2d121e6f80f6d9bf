/*
 * Copies a container property's Id, ContainerId and Value between the export model and the API
 * model in either direction, with no transformation.
 */
using ApiModel = TalraLio.Client.API.Model.ControlContainerProperty;
using ExportModel = TalraLio.Client.API.Model.Export.ControlContainerProperty;

namespace TalraLio.Client.API.Converters
{
    public class ExportControlContainerPropertyConverter : IExportModelConverter<ExportModel, ApiModel>
    {
        public ApiModel ToApiModel(ExportModel property)
        {
            // The argument is not guarded, so a null property throws NullReferenceException.
            return new ApiModel
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            };
        }

        public ExportModel ToExportModel(ApiModel property)
        {
            return new ExportModel
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            };
        }
    }
}
