/*
 * Settings view model for form templates that also takes part in Prism region navigation through
 * INavigationAware. It exposes read-only template rows, a work type field and a user field for
 * filtering, a delete command, and an error flag with its message. OnSearchUpdated is the one
 * event.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Module.Tasks.ViewModel;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace TalraLio.Module.Tasks.Interfaces
{
    public interface IManageFormTemplatesSettingsViewModel : ISettingsContentViewModel, INavigationAware
    {
        IReadOnlyCollection<FormTemplateSettingsRow> FormTemplates { get; }
        IMultipleChoiceFormField<WorkTypeFormFieldOption> WorkTypeField { get; }
        IUserFormField UserField { get; }
        ICommand DeleteCommand { get; }
        bool IsError { get; }
        string ErrorMessage { get; }
        event EventHandler OnSearchUpdated;
    }
}
