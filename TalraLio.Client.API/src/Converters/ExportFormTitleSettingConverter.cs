/*
 * Copies a form title setting's Id, InstanceId, CustomAttribute, Prefix, Suffix and Order between
 * its export and API shapes. The Export alias keeps the two types of the same name apart within
 * one file.
 */
namespace TalraLio.Client.API.Converters
{
    using TalraLio.Client.API.Model;
    using Export = TalraLio.Client.API.Model.Export;

    public class ExportFormTitleSettingConverter : IExportModelConverter<Export.FormTitleSetting, FormTitleSetting>
    {
        public FormTitleSetting ToApiModel(Export.FormTitleSetting exportModel)
        {
            return new FormTitleSetting
            {
                Id = exportModel.Id,
                InstanceId = exportModel.InstanceId,
                CustomAttribute = exportModel.CustomAttribute,
                Suffix = exportModel.Suffix,
                Prefix = exportModel.Prefix,
                Order = exportModel.Order,
            };
        }

        /// <summary>
        /// Copies the same six members in the other direction, so a round trip leaves them
        /// unchanged.
        /// </summary>
        public Export.FormTitleSetting ToExportModel(FormTitleSetting apiModel)
        {
            return new Export.FormTitleSetting
            {
                Id = apiModel.Id,
                InstanceId = apiModel.InstanceId,
                CustomAttribute = apiModel.CustomAttribute,
                Suffix = apiModel.Suffix,
                Prefix = apiModel.Prefix,
                Order = apiModel.Order,
            };
        }
    }
}
