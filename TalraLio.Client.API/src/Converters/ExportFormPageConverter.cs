/*
 * Converts a form page between its export shape and its API shape, in both directions. Page-level
 * members are copied one to one, and each section is passed to an injected export section
 * converter.
 */
using TalraLio.Client.API.Model.Export;
using System.Linq;

namespace TalraLio.Client.API.Converters
{
    public class ExportFormPageConverter : IExportModelConverter<Model.Export.FormPage, Model.FormPage>
    {
        private readonly IExportModelConverter<FormSection, Model.FormSection> _sectionConverter;

        public ExportFormPageConverter(IExportModelConverter<FormSection, Model.FormSection> sectionConverter)
        {
            _sectionConverter = sectionConverter;
        }

        public Model.FormPage ToApiModel(Model.Export.FormPage page)
        {
            return new Model.FormPage
            {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Deleted = page.Deleted,
                Sections = page.Sections.Select(s => _sectionConverter.ToApiModel(s)).ToList()
            };
        }

        /// <summary>
        /// Reverse of ToApiModel. Sections must be non-null, because Enumerable.Select throws on a
        /// null source, and ToList builds the new list eagerly.
        /// </summary>
        public Model.Export.FormPage ToExportModel(Model.FormPage page)
        {
            return new Model.Export.FormPage
            {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Deleted = page.Deleted,
                Sections = page.Sections.Select(s => _sectionConverter.ToExportModel(s)).ToList()
            };
        }
    }
}
