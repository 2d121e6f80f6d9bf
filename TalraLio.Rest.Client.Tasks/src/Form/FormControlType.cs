/*
 * Names the kinds of control a task form is built from, from plain inputs to pages, sections and
 * containers.
 */
namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>The kind of a form control; the names follow TalraLio.NetCommon.Forms' ControlType.</summary>
    public enum FormControlType
    {
        /// <summary>
        /// No member sets a value, so each takes its position: ComboBox is 0 and CustomControl is
        /// 26, and inserting or reordering members shifts every later number.
        /// </summary>
        ComboBox,
        TextBox,
        CheckBox,
        RadioButton,
        NumericTextBox,
        DateTimePicker,
        LargeTextBox,
        ClientSearch,
        MatterSearch,
        FreeTextComboBox,
        DateOnlySelector,
        TimeOnlySelector,
        ReadonlyField,
        PrioritiesField,
        InstructionsField,
        SectionField,
        EffortField,
        RequestedDeadlineField,
        DeadlineFields,
        MultiCheckBox,
        ExternalIdField,
        AttachmentPageCountField,
        SectionHeader,
        Page,
        Section,
        ControlContainer,
        CustomControl
    }
}
