/*
 * Gathers the injected model converters into one collection and hands them out by their generic
 * type pair or triple. Callers ask Get for IModelConverter<TDataModel, TApiModel> or
 * IFullModelConverter<TDataModel, TApiModel, TServiceModel>. Each call scans the collection with
 * reflection and returns the first converter whose runtime type implements exactly that closed
 * interface, or throws InvalidOperationException when none does. The collection is filled once in
 * the constructor and not changed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Model.Profiling;

namespace TalraLio.Client.API.Converters
{
    public class ConverterProvider : IConverterProvider
    {
        /// <summary>
        /// Held as object because the converters close over unrelated generic arguments; Get
        /// recovers the typed view by interface lookup and a pattern cast. Entries are searched in
        /// list order, so if two converters implement the same interface, the earlier one wins.
        /// </summary>
        private readonly List<object> _converters;

        public ConverterProvider(IModelConverter<Folder, Model.Folder> folderConverter,
                                 IModelConverter<Column, Model.Column> columnConverter,
                                 IModelConverter<Priority, Model.Priority> priorityConverter,
                                 IModelConverter<SiteData, Model.SiteData> siteDataConverter,
                                 IModelConverter<Task, Model.Task> taskConverter,
                                 IModelConverter<UISettings, Model.UISettings> uISettingsConverter,
                                 IModelConverter<UserRight, Model.UserRight> rightsConverter,
                                 IModelConverter<User, Model.User> userConverter,
                                 IModelConverter<FolderObject, Model.FolderObject> folderObjectConverter,
                                 IModelConverter<Workflow, Model.Workflow> workflowConverter,
                                 IModelConverter<WorkType, Model.Profiling.WorkType> worktypeConverter,
                                 IModelConverter<AllowedFileType, Model.AllowedFileType> allowedFileTypeConverter,
                                 IModelConverter<Form, Model.Form> formConverter,
                                 IModelConverter<DataValue, Model.DataValue> dataValueConverter,
                                 IModelConverter<ClientApplicationLicenceState, Model.ClientApplicationLicenceState> licenceStateConverter,
                                 IModelConverter<ReportGraph, Model.ReportGraph> reportGraph,
                                 IModelConverter<UserSetting, Model.UserSetting> userSettingConverter,
                                 IModelConverter<Performance, Model.Performance> performanceDataConverter,
                                 IModelConverter<FormTemplate, Model.FormTemplate> formTemplateConverter,
                                 IModelConverter<LanguageText, Model.LanguageText> languageTextConverter,
                                 IFullModelConverter<Data.Model.DeadlineRuleSet, Model.Deadline.DeadlineRuleSet, TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet> deadlineRulesetConverter,
                                 IFullModelConverter<Data.Model.DeadlineStateAction, Data.Model.DeadlineStateAction, TalraLio.Services.Common.Model.Deadline.StateAction> deadlineActionConverter,
                                 IFullModelConverter<IntegrationConfiguration, Model.IntegrationConfiguration, TalraLio.Services.Common.Model.IntegrationConfig> integrationConfigurationConverter)
        {
            // The order of this list, not the order of the parameters, decides which converter Get
            // finds first. Each entry must be non-null, because the lookup calls GetType on every
            // entry it reaches before a match.
            _converters = new List<object>
            {
                folderConverter,
                columnConverter,
                priorityConverter,
                siteDataConverter,
                taskConverter,
                uISettingsConverter,
                rightsConverter,
                userConverter,
                folderObjectConverter,
                licenceStateConverter,
                workflowConverter,
                worktypeConverter,
                allowedFileTypeConverter,
                formConverter,
                dataValueConverter,
                reportGraph,
                userSettingConverter,
                performanceDataConverter,
                formTemplateConverter,
                deadlineRulesetConverter,
                deadlineActionConverter,
                integrationConfigurationConverter,
                languageTextConverter
            };
        }

        /// <summary>
        /// Example: Get&lt;Folder, Model.Folder&gt;() reaches folderConverter first. If its runtime
        /// type is FolderConverter, GetInterfaces includes IModelConverter&lt;Folder,
        /// Model.Folder&gt;, the pattern cast succeeds and that converter is returned. Each call
        /// repeats the scan, costing up to one GetInterfaces call per entry.
        /// </summary>
        public IModelConverter<TDataModel, TApiModel> Get<TDataModel, TApiModel>() 
            where TDataModel : IModel
            where TApiModel : class
        {
            // FirstOrDefault yields null when nothing matches, and the is-pattern fails on null as
            // well as on a wrong type, so both cases reach the throw below.
            if (!(_converters.FirstOrDefault(x => x.GetType().GetInterfaces().Contains(typeof(IModelConverter<TDataModel, TApiModel>))) is IModelConverter<TDataModel, TApiModel> converter))
            {
                throw new InvalidOperationException($"IModelConverter<{typeof(TDataModel)}, {typeof(TApiModel)}> has not been registered with the converter provider.");
            }

            return converter;
        }

        /// <summary>
        /// Performs the same lookup for three-type converters. The deadline action converter is
        /// registered with Data.Model.DeadlineStateAction as both its first and second type
        /// argument, so it is found only when TApiModel is also that data type.
        /// </summary>
        public IFullModelConverter<TDataModel, TApiModel, TServiceModel> Get<TDataModel, TApiModel, TServiceModel>()
            where TDataModel : IModel
            where TApiModel : class
            where TServiceModel : class
        {
            if (!(_converters.FirstOrDefault(x => x.GetType().GetInterfaces().Contains(typeof(IFullModelConverter<TDataModel, TApiModel, TServiceModel>))) is IFullModelConverter<TDataModel, TApiModel, TServiceModel> converter))
            {
                throw new InvalidOperationException($"IFullModelConverter<{typeof(TDataModel)}, {typeof(TApiModel)}, {typeof(TServiceModel)}> has not been registered with the converter provider.");
            }

            return converter;
        }
    }
}
