/*
 * Converts a form page between its data-model and API-model shapes in both directions. It copies
 * page members one to one and hands each section to an injected section converter.
 */
namespace TalraLio.Client.API.Converters
{
    using System.Linq;
    using Model;

    public class FormPageConverter : IModelConverter<Data.Model.FormPage, Model.FormPage>
    {
        private readonly IModelConverter<Data.Model.FormSection, Model.FormSection> _sectionConverter;

        public FormPageConverter(IModelConverter<Data.Model.FormSection, Model.FormSection> sectionConverter)
        {
            _sectionConverter = sectionConverter;
        }

        public FormPage ToApiModel(Data.Model.FormPage page)
        {
            return new FormPage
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
        /// Sections must be non-null in either direction, since Enumerable.Select throws on a null
        /// source. ToList builds the new list eagerly.
        /// </summary>
        public Data.Model.FormPage ToDataModel(Model.FormPage page)
        {
            return new Data.Model.FormPage
            {
                Id = page.Id,
                InstanceId = page.InstanceId,
                Name = page.Name,
                Order = page.Order,
                Version = page.Version,
                Deleted = page.Deleted,
                Sections = page.Sections.Select(s => _sectionConverter.ToDataModel(s)).ToList()
            };
        }
    }
}
