/*
 * Maps a user right by its identifier alone: the data model's Id becomes the API model's RightId,
 * and back again.
 */
namespace TalraLio.Client.API.Converters
{
    public class UserRightConverter : IModelConverter<Data.Model.UserRight, Model.UserRight>
    {
        public Model.UserRight ToApiModel(Data.Model.UserRight model)
        {
            return new Model.UserRight()
            {
                RightId = model.Id
            };
        }

        public Data.Model.UserRight ToDataModel(Model.UserRight apiModel)
        {
            return new Data.Model.UserRight()
            {
                Id = apiModel.RightId
            };
        }
    }
}
