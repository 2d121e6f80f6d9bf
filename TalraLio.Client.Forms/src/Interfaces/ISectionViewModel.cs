/*
 * A form section: name, type, order, read-only and emphasis flags, a condition field with the
 * values that control the section's visibility, and its FormFields collection. It also adds,
 * removes and de-duplicates fields and custom controls, and holds hover state.
 */
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.ViewModels;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ISectionViewModel
    {
        
        string Name { get; set; }
        bool IsReadOnly { get; set; }
        bool IsConditionalSection { get; set; }
        string VisibilityConditionField { get; set; }
        string[] VisibilityConditionFieldValues { get; set; }
        ObservableCollection<IFormField> FormFields { get; set; }
        bool EmphasizedSection { get; set; }
        SectionType Type { get; set; }
        /// <summary>
        /// The action is a free string and isReordering defaults to false; the bool result reports
        /// the outcome to the caller.
        /// </summary>
        bool AddFormFields(IFormField field, string action, bool isReordering = false);
        /// <summary>
        /// isRequired defaults to true and suppressVisibilityConditionCheck to false, so callers
        /// must opt out of the visibility condition check explicitly.
        /// </summary>
        bool RemoveFormFields(IFormField field,bool isRequired=true, bool suppressVisibilityConditionCheck = false);
        bool FieldHoverTriggerData { get; set; }
        bool IsHoverSuppress { get; set; }
        int Order { get; set; }
        IFormField AddCustomControl(System.Guid customControlId, CustomControlViewModel viewModel);
        /// <summary>
        /// Two separate checks: one for an existing instance of the control, one for whether the
        /// field is already on the form.
        /// </summary>
        bool HasExistingInstanceOfControl(IFormField field);
        bool DoesControlFieldAlreadyExistOnForm(IFormField field);

    }
}
