/*
 * Contract for a factory that exposes a fixed set of typed field properties and builds further
 * fields on demand from a ControlType.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    public interface IFormFieldFactory
    {
        /// <summary>
        /// The three multiple-choice properties are typed by option class: WorkflowFormFieldOption
        /// for this one and WorkTypeFormFieldOption for the other two.
        /// </summary>
        IMultipleChoiceFormField<WorkflowFormFieldOption> WorkFlowFormField { get; }

        IMultipleChoiceFormField<WorkTypeFormFieldOption> NowWorkTypeFormField { get; }

        IMultipleChoiceFormField<WorkTypeFormFieldOption> FormTemplatesSettingsWorkTypeFormField { get; }

        IPrioritiesFormField PrioritiesFormField { get; }

        IUserFormField AuthorFormField { get; }

        ISecretaryFormField OverrideSubmittedByField { get; }

        ISingleItemFieldViewModel<string> RequestedByField { get; }

        ISingleItemFieldViewModel<string> SubmittedByField { get; }

        ISingleItemFieldViewModel<string> AuthorJobTitleField { get; }

        ISingleItemFieldViewModel<string> AuthorDepartmentField { get; }

        IOfficeViewModel AuthorOfficeField { get; }

        ISingleItemFieldViewModel<string> TaskTitleField { get; }

        IEffortFieldViewModel EffortField { get; }
        IUserFormField UserFormTemplatesField { get; }
        /// <summary>
        /// Returns the general IFormField interface, so callers cast it to a narrower interface
        /// when they need type-specific members.
        /// </summary>
        IFormField Create(ControlType type);

        void SetTaskOptions(TaskOptions taskOptions);
    }
}
