/*
 * Copies a container property's Id, ContainerId and Value between the data-model and API-model
 * types, building a new object on each call; with no nested members it needs no other converter.
 */
namespace TalraLio.Client.API.Converters
{
    public class ControlContainerPropertyConverter : IModelConverter<Data.Model.ControlContainerProperty, Model.ControlContainerProperty>
    {
        public Model.ControlContainerProperty ToApiModel(Data.Model.ControlContainerProperty property)
        {
            return new Model.ControlContainerProperty
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            };
        }

        /// <summary>
        /// Copies the same three members back, so a round trip leaves them unchanged.
        /// </summary>
        public Data.Model.ControlContainerProperty ToDataModel(Model.ControlContainerProperty property)
        {
            return new Data.Model.ControlContainerProperty
            {
                Id = property.Id,
                ContainerId = property.ContainerId,
                Value = property.Value
            };
        }
    }
}
