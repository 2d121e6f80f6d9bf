/*
 * Converts a form control container between its export shape and its API shape. The converter
 * copies the scalar fields itself and hands each child control and container property to the
 * injected converters. The two directions mirror each other field for field, so a container
 * survives a round trip whenever the child converters do too.
 */
using System.Linq;
using ContainerModel = TalraLio.Client.API.Model.FormControlContainer;
using ExportModel = TalraLio.Client.API.Model.Export.FormControlContainer;

namespace TalraLio.Client.API.Converters
{
    public class ExportControlContainerConverter : IExportModelConverter<ExportModel, ContainerModel>
    {
        private readonly IExportModelConverter<Model.Export.FormControl, Model.FormControl> _controlConverter;
        private readonly IExportModelConverter<Model.Export.ControlContainerProperty, Model.ControlContainerProperty> _containerPropertyConverter;

        public ExportControlContainerConverter(
            IExportModelConverter<Model.Export.FormControl, Model.FormControl> controlConverter,
            IExportModelConverter<Model.Export.ControlContainerProperty, Model.ControlContainerProperty> containerPropertyConverter)
        {
            // Neither injected converter is null-checked. A null one fails only when a container
            // that has children of that kind is converted.
            _controlConverter = controlConverter;
            _containerPropertyConverter = containerPropertyConverter;
        }

        public ContainerModel ToApiModel(ExportModel model)
        {
            return new ContainerModel
            {
                Id = model.Id,
                SectionId = model.SectionId,
                Type = model.Type,
                Deleted = model.Deleted,
                Version = model.Version,
                Controls = model.Controls.Select(c => _controlConverter.ToApiModel(c)).ToList(),
                Properties = model.Properties.Select(p => _containerPropertyConverter.ToApiModel(p)).ToList(),
            };
        }

        public ExportModel ToExportModel(ContainerModel container)
        {
            return new ExportModel
            {
                Id = container.Id,
                SectionId = container.SectionId,
                Type = container.Type,
                Version = container.Version,
                Deleted = container.Deleted,
                Controls = container.Controls.Select(c => _controlConverter.ToExportModel(c)).ToList(),
                Properties = container.Properties.Select(p => _containerPropertyConverter.ToExportModel(p)).ToList()
            };
        }
    }
}
