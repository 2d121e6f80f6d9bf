/*
 * Converts a form section between its data-model and API-model shapes. The visibility condition is
 * held as a JSON string in the data model and as a FormFieldCondition object in the API model, so
 * the injected IJsonSerializer turns one into the other. Control containers go through an injected
 * container converter.
 */
namespace TalraLio.Client.API.Converters
{
    using System.Linq;
    using Model;
    using Serialization;

    public class FormSectionConverter : IModelConverter<Data.Model.FormSection, Model.FormSection>
    {
        private readonly IModelConverter<Data.Model.FormControlContainer, Model.FormControlContainer> _controlContainerConverter;
        private readonly IJsonSerializer _jsonSerializer;

        public FormSectionConverter(IModelConverter<Data.Model.FormControlContainer, Model.FormControlContainer> controlContainerConverter, IJsonSerializer jsonSerializer)
        {
            _controlContainerConverter = controlContainerConverter;
            _jsonSerializer = jsonSerializer;
        }

        /// <summary>
        /// A null stored condition is replaced with an empty string before Deserialize, so the
        /// serializer never receives null.
        /// </summary>
        public FormSection ToApiModel(Data.Model.FormSection section)
        {
            return new FormSection
            {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                Deleted = section.Deleted,
                NumberOfColumns = section.NumberOfColumns,
                VisibilityCondition = _jsonSerializer.Deserialize<FormFieldCondition>(section.VisibilityCondition ?? string.Empty),
                ControlContainers = section.ControlContainers.Select(x => _controlContainerConverter.ToApiModel(x)).ToList()
            };
        }

        /// <summary>
        /// A null condition is stored as an empty string rather than null. A section saved without
        /// a condition is then read back in ToApiModel by deserializing an empty string.
        /// </summary>
        public Data.Model.FormSection ToDataModel(Model.FormSection section)
        {
            return new Data.Model.FormSection
            {
                Id = section.Id,
                Order = section.Order,
                PageId = section.PageId,
                Name = section.Name,
                Version = section.Version,
                Deleted = section.Deleted,
                NumberOfColumns = section.NumberOfColumns,
                VisibilityCondition = section.VisibilityCondition != null ? _jsonSerializer.Serialize(section.VisibilityCondition) : string.Empty,
                ControlContainers = section.ControlContainers.Select(x => _controlContainerConverter.ToDataModel(x)).ToList()
            };
        }
    }
}
