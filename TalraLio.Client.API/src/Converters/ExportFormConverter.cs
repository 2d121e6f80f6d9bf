/*
 * Converts a whole form between its export and API shapes. The form's own fields are copied
 * directly, while title settings and pages are passed one by one to injected converters, which
 * handle the deeper levels. Both methods copy the same nine fields, so a field added to the form
 * must be added to both to keep round trips lossless.
 */
using System.Linq;
using ApiModel = TalraLio.Client.API.Model.Form;
using ExportModel = TalraLio.Client.API.Model.Export.Form;

namespace TalraLio.Client.API.Converters
{
    public class ExportFormConverter : IExportModelConverter<ExportModel, ApiModel>
    {
        private readonly IExportModelConverter<Model.Export.FormPage, Model.FormPage> _pageConverter;
        private readonly IExportModelConverter<Model.Export.FormTitleSetting, Model.FormTitleSetting> _titleSettingsConverter;

        public ExportFormConverter(
            IExportModelConverter<Model.Export.FormPage, Model.FormPage> pageConverter,
            IExportModelConverter<Model.Export.FormTitleSetting, Model.FormTitleSetting> titleSettingsConverter)
        {
            _pageConverter = pageConverter;
            _titleSettingsConverter = titleSettingsConverter;
        }

        public ApiModel ToApiModel(ExportModel model) => new()
        {
            Id = model.Id,
            InstanceId = model.InstanceId,
            Version = model.Version,
            FormName = model.FormName,
            Deleted = model.Deleted,
            FormTitleSettings = model.FormTitleSettings.Select(x => this._titleSettingsConverter.ToApiModel(x)).ToList(),
            Pages = model.Pages.Select(x => this._pageConverter.ToApiModel(x)).ToList(),
            ServiceProviderId = model.ServiceProviderId,
            IsReadOnly = model.IsReadOnly
        };

        public ExportModel ToExportModel(ApiModel apiModel) => new()
        {
            Id = apiModel.Id,
            InstanceId = apiModel.InstanceId,
            Version = apiModel.Version,
            FormName = apiModel.FormName,
            Deleted = apiModel.Deleted,
            FormTitleSettings = apiModel.FormTitleSettings.Select(x => this._titleSettingsConverter.ToExportModel(x)).ToList(),
            Pages = apiModel.Pages.Select(x => this._pageConverter.ToExportModel(x)).ToList(),
            ServiceProviderId = apiModel.ServiceProviderId,
            IsReadOnly = apiModel.IsReadOnly
        };
    }
}
