/*
 * Pairs a control type's Guid with its name for serialization and nests the ControlType enum.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditFormControlType : IModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Not serialized with the class, because only properties marked DataMember are written.
        /// Members take implicit values by position, from ComboBox at 0 through ControlContainer at
        /// 25, so inserting or reordering a member renumbers every member after it.
        /// </summary>
        public enum ControlType
        {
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
            ControlContainer
        }
    }
}
