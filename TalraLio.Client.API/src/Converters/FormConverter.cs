/*
 * Converts a form between its data and API models by copying scalar fields and handing each title
 * setting, page and routing rule to an injected child converter. Both directions build new lists
 * for the three collections, and both turn a null RoutingRules into an empty list while requiring
 * FormTitleSettings and Pages to be present.
 */
using TalraLio.Client.API.Data.Model;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.API.Converters
{
    public class FormConverter : IModelConverter<Data.Model.Form, Model.Form>
    {
        private readonly IModelConverter<FormPage, Model.FormPage> _pageConverter;
        private readonly IModelConverter<FormTitleSetting, Model.FormTitleSetting> _titleSettingsConverter;
        private readonly IModelConverter<FormRoutingRule, Model.FormRoutingRule> _routingRuleConverter;

        /// <summary>
        /// No null checks here, so a missing child converter fails only when a form with items in
        /// that collection is converted.
        /// </summary>
        public FormConverter(IModelConverter<FormPage, Model.FormPage> pageConverter, IModelConverter<FormTitleSetting, Model.FormTitleSetting> titleSettingsConverter, 
            IModelConverter<FormRoutingRule, Model.FormRoutingRule> routingRuleConverter)
        {
            _pageConverter = pageConverter;
            _titleSettingsConverter = titleSettingsConverter;
            _routingRuleConverter = routingRuleConverter;
        }

        public Model.Form ToApiModel(Data.Model.Form model)
        {
            var form = new Model.Form()
            {
                Id = model.Id,
                InstanceId = model.InstanceId,
                ExternalFormId = model.ExternalFormId,
                ExternalInstanceId = model.ExternalInstanceId,
                Version = model.Version,
                FormName = model.FormName,
                Deleted = model.Deleted,
                FormTitleSettings = model.FormTitleSettings.Select(x => _titleSettingsConverter.ToApiModel(x)).ToList(),
                Pages = model.Pages.Select(x => _pageConverter.ToApiModel(x)).ToList(),
                LockedBy = model.LockedBy,
                LockedByName = model.LockedByName,
                ServiceProviderId = model.ServiceProviderId,
                IsReadOnly = model.IsReadOnly,
                RoutingRules = model.RoutingRules?.Select(rr => this._routingRuleConverter.ToApiModel(rr)).ToList() ??
                               new List<Model.FormRoutingRule>()
	        };

            return form;
        }

        public Data.Model.Form ToDataModel(Model.Form apiModel)
        {
            var form = new Data.Model.Form()
            {
                Id = apiModel.Id,
                InstanceId = apiModel.InstanceId,
                ExternalFormId = apiModel.ExternalFormId,
                ExternalInstanceId = apiModel.ExternalInstanceId,
                Version = apiModel.Version,
                FormName = apiModel.FormName,
                Deleted = apiModel.Deleted,
                LockedBy = apiModel.LockedBy,
                LockedByName = apiModel.LockedByName,
                ServiceProviderId = apiModel.ServiceProviderId,
                IsReadOnly = apiModel.IsReadOnly,
                FormTitleSettings = apiModel.FormTitleSettings.Select(x => _titleSettingsConverter.ToDataModel(x)).ToList(),
                Pages = apiModel.Pages.Select(x => _pageConverter.ToDataModel(x)).ToList(),
                RoutingRules = apiModel.RoutingRules?.Select(rr => this._routingRuleConverter.ToDataModel(rr)).ToList() ??
                               new List<Data.Model.FormRoutingRule>()
            };

            return form;
        }
    }
}
