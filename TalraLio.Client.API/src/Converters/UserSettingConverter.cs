/*
 * Copies a user setting's Id, key, value and type between the data and API models, passing null
 * through unchanged in both directions.
 */
namespace TalraLio.Client.API.Converters
{
    internal class UserSettingConverter : IModelConverter<Data.Model.UserSetting, Model.UserSetting>
    {
        public Model.UserSetting ToApiModel(Data.Model.UserSetting model)
        {
            // Returning null instead of throwing lets callers convert a missing setting without a
            // separate check.
            if (model == null) return null;
            return new Model.UserSetting()
            {
                Id = model.Id,
                SettingKey = model.SettingKey,
                SettingValue = model.SettingValue,
                Type = model.Type
            };
        }

        public Data.Model.UserSetting ToDataModel(Model.UserSetting apiModel)
        {
            if (apiModel == null) return null;
            return new Data.Model.UserSetting()
            {
                Id = apiModel.Id,
                SettingKey = apiModel.SettingKey,
                SettingValue = apiModel.SettingValue,
                Type = apiModel.Type
            };
        }
    }
}
