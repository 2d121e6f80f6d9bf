/*
 * Converts a form section between its export and API shapes in both directions. It copies the
 * section's own members and passes each control container through an injected export container
 * converter.
 */
namespace TalraLio.Client.API.Converters
{
    using System.Linq;
    using Model.Export;

    public class ExportFormSectionConverter : IExportModelConverter<FormSection, Model.FormSection>
    {
        private readonly IExportModelConverter<FormControlContainer, Model.FormControlContainer> _controlContainerConverter;

        public ExportFormSectionConverter(IExportModelConverter<FormControlContainer, Model.FormControlContainer> controlContainerConverter)
        {
            _controlContainerConverter = controlContainerConverter;
        }

        /// <summary>
        /// NumberOfColumns is not among the copied members, so an API section built here keeps that
        /// property's default value. VisibilityCondition is passed across directly, without the
        /// JSON step that FormSectionConverter applies for the data model.
        /// </summary>
        public Model.FormSection ToApiModel(FormSection section)
        {
            return new Model.FormSection
            {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                Deleted = section.Deleted,
                VisibilityCondition = section.VisibilityCondition,
                ControlContainers = section.ControlContainers.Select(x => _controlContainerConverter.ToApiModel(x)).ToList()
            };
        }

        /// <summary>
        /// ControlContainers must be non-null, since Enumerable.Select throws on a null source.
        /// </summary>
        public FormSection ToExportModel(Model.FormSection section)
        {
            return new FormSection
            {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                Deleted = section.Deleted,
                VisibilityCondition = section.VisibilityCondition,
                ControlContainers = section.ControlContainers.Select(x => _controlContainerConverter.ToExportModel(x)).ToList()
            };
        }
    }
}
