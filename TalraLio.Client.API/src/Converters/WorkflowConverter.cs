/*
 * Copies a workflow's Id, caption, description, icon id, name and sort order between the data
 * model and the API model; neither direction checks for null input, so a null argument throws
 * NullReferenceException.
 */
namespace TalraLio.Client.API.Converters
{
    public class WorkflowConverter : IModelConverter<Data.Model.Workflow, Model.Workflow>
    {
        public Model.Workflow ToApiModel(Data.Model.Workflow model)
        {
            return new Model.Workflow()
            {
                Id = model.Id,
                Caption = model.Caption,
                Description = model.Description,
                IconId = model.IconId,
                Name = model.Name,
                SortOrder = model.SortOrder
            };
        }

        /// <summary>
        /// This field list must stay in step with ToApiModel for values to survive a round trip.
        /// </summary>
        public Data.Model.Workflow ToDataModel(Model.Workflow apiModel)
        {
            return new Data.Model.Workflow()
            {
                Id = apiModel.Id,
                Caption = apiModel.Caption,
                Description = apiModel.Description,
                IconId = apiModel.IconId,
                Name = apiModel.Name,
                SortOrder = apiModel.SortOrder
            };
        }
    }
}
