/*
 * Shared constants for form definitions: a delimiter for multi-part values, a version per control
 * kind, control property names, fixed Guids for the profiling form and its sources, and the
 * ControlType enum. ControlVersion is keyed by the int value of ControlType, so the two must
 * change together. The fields are static but neither const nor readonly, so any code can reassign
 * them and later reads see the new value.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.NetCommon
{
	public static class Forms
	{
		/// <summary>
		/// The separator is three characters long, so splitting needs the string overload of Split.
		/// Splitting on the single character '|' would turn "a%|%b" into "a%" and "%b".
		/// </summary>
		public static string ValueDelimiter = "%|%";

		/// <summary>
		/// Has one entry for each of the first 27 ControlType values, from ComboBox (0) to
		/// CustomControl (26), all at version 1. Aliases such as Container (25) or FormPage (23)
		/// find their target's entry. Later kinds such as Boolean (27) have no entry, so the
		/// indexer throws KeyNotFoundException for them and lookups need TryGetValue. An enum value
		/// must be cast to int before lookup.
		/// </summary>
		public static Dictionary<int, short> ControlVersion = new Dictionary<int, short>
        {
			[(int) ControlType.ComboBox] = 1,
			[(int) ControlType.TextBox] = 1,
			[(int) ControlType.CheckBox] = 1,
			[(int) ControlType.RadioButton] = 1,
			[(int) ControlType.NumericTextBox] = 1,
			[(int) ControlType.DateTimePicker] = 1,
			[(int) ControlType.LargeTextBox] = 1,
			[(int) ControlType.ClientSearch] = 1,
			[(int) ControlType.MatterSearch] = 1,
			[(int) ControlType.FreeTextComboBox] = 1,
			[(int) ControlType.DateOnlySelector] = 1,
			[(int) ControlType.TimeOnlySelector] = 1,
			[(int) ControlType.ReadonlyField] = 1,
			[(int) ControlType.PrioritiesField] = 1,
			[(int) ControlType.InstructionsField] = 1,
			[(int) ControlType.SectionField] = 1,
			[(int) ControlType.EffortField] = 1,
			[(int) ControlType.RequestedDeadlineField] = 1,
			[(int) ControlType.DeadlineFields] = 1,
			[(int) ControlType.MultiCheckBox] = 1,
			[(int) ControlType.ExternalIdField] = 1,
			[(int) ControlType.AttachmentPageCountField] = 1,
			[(int) ControlType.SectionHeader] = 1,
			[(int) ControlType.Page] = 1,
			[(int) ControlType.Section] = 1,
			[(int) ControlType.ControlContainer] = 1,
			[(int) ControlType.CustomControl] = 1,
		};

        public static string DisplayModeProperty = "DisplayMode";
        public static string InstructionTextProperty = "InstructionTextProperty";
        public static string TagProperty = "Tag";
        public static string OtherOptionProperty = "OtherOptionProperty";
        /// <summary>
        /// A Guid kept as a string, so comparisons with it are ordinal string compares. A value
        /// written with braces or upper-case hex would not match, although the parsed Guids would
        /// be equal.
        /// </summary>
        public static string OtherOptionIdentifier = "6883e9aa-b40b-4727-b7e7-4d5acaf2f73e";

		/// <summary>
		/// The Guid constructor accepts these strings with or without braces and in either case, so
		/// the format does not change the value.
		/// </summary>
		public static class Profiling
		{
			public static Guid Id = new Guid("{BF9328EB-6FFD-43E5-8EE6-F1EADA982A79}");
			public static Guid InstanceId = new Guid("{5aee09a4-fa20-494b-972b-b33777f5e8a5}");
			public static Guid PageId = new Guid("{b7d55b9b-7837-49b8-8131-7da050f37670}");
			public static Guid SectionId = new Guid("{a91b938b-85fd-41ac-b291-2d9efc7da055}");
            public static Guid ControlContainerId = new Guid("{44A65B45-3CFD-46E1-9BCC-53DF5F491D21}");

            /// <summary>
            /// Guid is a value type, so these fields copy the Sources values when Controls is first
            /// initialized. Assigning a new value to a Sources field later leaves the copies here
            /// unchanged.
            /// </summary>
            public class Controls
            {
                public static Guid ParentId = Sources.FreeTextParentId;
                public static Guid ChildId = Sources.FreeTextChildId;
            }

			public static class Sources
			{
				public static Guid WorkTypeId = new Guid("{B488652F-CC2A-4994-904E-CB67C6BB07A2}");
				public static Guid LocationId = new Guid("{19DE09F7-A142-41BD-A2D5-E80C49EFDAB3}");
				public static Guid FreeTextParentId = new Guid("{99DB728E-C468-426D-AF85-F2503B113B67}");
				public static Guid SearchableParentId = new Guid("AD251AA2-6E25-4B12-9DCF-A34D1D5E96EC");
				public static Guid FreeTextChildId = new Guid("{D915BA39-6336-4CAC-9588-F56DC06B0C2D}");
				public static Guid SearchableChildId = new Guid("2F164346-6EA4-4DBF-9665-8C851CD7AC5E");
			}
		}

        public static class CustomControlProperties
        {
            /// <summary>
            /// The prefix must stay above the fields that use it because static initializers run in
            /// textual order. If it were moved below, it would still be null when they run, and
            /// CustomControlUrl would become just "Url".
            /// </summary>
            public static string CustomControlPropertyPrefix = "CustomControl";
            public static string CustomControlUrl = CustomControlPropertyPrefix + "Url";
            public static string CustomControlName = CustomControlPropertyPrefix + "Name";
            public static string CustomControlSettings = CustomControlPropertyPrefix + "Settings";
            public static string CustomControlIntegrationID = CustomControlPropertyPrefix + "IntegrationID";
            public static string CustomControlTimeout = CustomControlPropertyPrefix + "Timeout";
            public static string CustomControlFields = CustomControlPropertyPrefix + "Fields";
            public static string CustomControlSandboxOptions = CustomControlPropertyPrefix + "SandboxOptions";
        }
		
		public enum ControlContainerType
		{
		    FlowLayoutPanel,
		    TableLayoutPanel
		}
		
		/// <summary>
		/// ComboBox through ContactCode count up from 0 to 51. A member set equal to another shares
		/// its number, so a switch cannot list both names, and Enum.ToString on that number may
		/// return either one.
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
            
			//Utility fields (not visible to end users)
			Page,
			Section,
            ControlContainer,
            CustomControl,
            // Data field kinds the client maps (018 DataFieldMapper, FormWorker).
            Boolean,
            Date,
            DateTime,
            Decimal,
            Long,
            FreeText,
            OptionButton,
            InlineValuedCheckBox,
            // Field kinds the forms part (024) reads: designer toolbox, form builders, converters.
            AddressNumber,
            AttachmentPageCount,
            AttachmentPageCountProfile,
            AttachmentPages,
            CategoryList,
            CheckBoxField,
            CheckBoxProfile,
            ChoiceEnumerated,
            ChoiceOther,
            ClientFormField,
            ClientMatterProfile,
            ClientReferenceSearch,
            ClientSearchComboBox,
            ClientSearchText,
            Combo,
            ComplexTextBoxField,
            ContactCode,
            // The form's page, section and container under the names 024's version checks read (ControlVersion keys).
            Container = ControlContainer,
            // A custom control is the form's CustomControl (the type 26 that 018's form mapping unpacks and the
            // designer's own custom fields carry); the names after it keep their numbers.
            Custom = CustomControl,
            /// <summary>
            /// The value is set explicitly because the count would otherwise restart after Custom
            /// (26) and give 27, which Boolean already uses. From here the count runs on, ending
            /// with FilteredComboBox at 70.
            /// </summary>
            DateSelectorField = 54,
            DateTimeProfile,
            DeadlineFieldsControl,
            DeadlineList,
            DecimalTextBoxField,
            DragDrop,
            DropDown,
            DropDownList,
            DropDownListField,
            DropListProfile,
            Effort,
            EmailMetaData,
            ExpanderNode,
            ExpanderNodeItem,
            ExternalId,
            ExternalIdProfile,
            FilteredComboBox,
            FormContainer = ControlContainer,
            FormPage = Page,
            FormSection = Section,
            /// <summary>
            /// The value is set explicitly because after FormSection (24) the count would give 25,
            /// which ControlContainer already uses. From here the members run on to Label2D at 123.
            /// </summary>
            FreeTextBox = 74,
            FreeTextComboBoxField,
            Image,
            Instruction,
            InstructionProfile,
            InstructionTextBoxField,
            Label,
            LargeTextBoxProfile,
            List,
            ListBox,
            MathLogical,
            Matter,
            MatterFormField,
            MatterProfile,
            MatterReferenceSearch,
            MultiCheckBoxProfile,
            MultiChecklist,
            MultiSelectDropDown,
            MultipleChoice,
            MultipleSelectListField,
            Number,
            NumberTextBox,
            NumberTextBoxWithPlaceholder,
            Numeric,
            NumericTextBoxProfile,
            PrioritiesDataField,
            PriorityDeadline,
            Profiling,
            RadioButtonListField,
            RadioButtonProfile,
            RadioGroup,
            Readonly,
            ReadonlySelectorField,
            RequestedDeadline,
            Search,
            SearchEnumerated,
            SearchIndecisive,
            SearchPositive,
            SearchProfilingField,
            SearchableField,
            SsCheckbox,
            Text,
            TextAddress,
            TextArea,
            TextBoxField,
            TextBoxProfile,
            TextMedical,
            TextMulti,
            TextSingle,
            Label2D
		}
	}
}
