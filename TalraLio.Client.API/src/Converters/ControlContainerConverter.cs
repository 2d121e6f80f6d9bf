/*
 * Copies a form control container between its data-model and API-model shapes, in both directions.
 * Scalar members are copied one to one. The nested Controls and Properties lists are handed item
 * by item to two injected converters, so the whole container tree is rebuilt through them.
 */
namespace TalraLio.Client.API.Converters
{
    using System.Linq;
    using TalraLio.Client.API.Data.Model;

    public class ControlContainerConverter : IModelConverter<Data.Model.FormControlContainer, Model.FormControlContainer>
    {
        private readonly IModelConverter<Data.Model.FormControl, Model.FormControl> _controlConverter;
        private readonly IModelConverter<Data.Model.ControlContainerProperty, Model.ControlContainerProperty> _containerPropertyConverter;

        public ControlContainerConverter(IModelConverter<Data.Model.FormControl, Model.FormControl> controlConverter, IModelConverter<Data.Model.ControlContainerProperty, Model.ControlContainerProperty> containerPropertyConverter)
        {
            _controlConverter = controlConverter;
            _containerPropertyConverter = containerPropertyConverter;
        }

        /// <summary>
        /// Controls and Properties must be non-null, since Enumerable.Select throws
        /// ArgumentNullException on a null source. ToList builds each list at once, so the result
        /// holds no lazy link back to the data model's collections.
        /// </summary>
        public Model.FormControlContainer ToApiModel(Data.Model.FormControlContainer model)
        {
            return new Model.FormControlContainer
            {
                Id = model.Id,
                SectionId = model.SectionId,
                Type = model.Type,
                Version = model.Version,
                Deleted = model.Deleted,
                Controls = model.Controls.Select(c => _controlConverter.ToApiModel(c)).ToList(),
                Properties = model.Properties.Select(p => _containerPropertyConverter.ToApiModel(p)).ToList(),
            };
        }

        /// <summary>
        /// Mirrors ToApiModel: each member goes back to the member of the same name, and each child
        /// passes through the matching ToDataModel. A member added to one method needs the same
        /// change in the other to keep a round trip lossless.
        /// </summary>
        public Data.Model.FormControlContainer ToDataModel(Model.FormControlContainer container)
        {
            return new Data.Model.FormControlContainer
            {
                Id = container.Id,
                SectionId = container.SectionId,
                Type = container.Type,
                Version = container.Version,
                Deleted = container.Deleted,
                Controls = container.Controls.Select(c => _controlConverter.ToDataModel(c)).ToList(),
                Properties = container.Properties.Select(p => _containerPropertyConverter.ToDataModel(p)).ToList(),
            };
        }
    }
}
