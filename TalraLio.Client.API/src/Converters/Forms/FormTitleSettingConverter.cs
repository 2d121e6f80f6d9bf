/*
 * Copies a form title setting's six fields between the data model and the API model, in both
 * directions.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters.Forms
{
    public class FormTitleSettingConverter : IModelConverter<Data.Model.FormTitleSetting, Model.FormTitleSetting>
    {
        public Model.FormTitleSetting ToApiModel(Data.Model.FormTitleSetting model)
        {
            // The unqualified FormTitleSetting binds to the API model through the using directive,
            // matching the return type; the data model is always written with its namespace.
            return new FormTitleSetting
            {
                Id = model.Id,
                InstanceId = model.InstanceId,
                CustomAttribute = model.CustomAttribute,
                Suffix = model.Suffix,
                Prefix = model.Prefix,
                Order = model.Order
            };
        }

        public Data.Model.FormTitleSetting ToDataModel(Model.FormTitleSetting apiModel)
        {
            return new Data.Model.FormTitleSetting
            {
                Id = apiModel.Id,
                InstanceId = apiModel.InstanceId,
                CustomAttribute = apiModel.CustomAttribute,
                Suffix = apiModel.Suffix,
                Prefix = apiModel.Prefix,
                Order = apiModel.Order
            };
        }
    }
}
