/*
 * String keys naming a designer field option update. Compare against these constants, because two
 * of the values are not identical to their constant names.
 */
namespace TalraLio.Client.Forms.DesignerEvents
{
    public static class UpdatedFieldOption
    {
        public const string TextValue = "TextValue";
        public const string InstructionTextCheck = "InstructionTextCheck";
        public const string Label = "Label";
        public const string RadioButtonGroup = "RadioButtonGroup";
        /// <summary>
        /// The value is spelled differently from this constant's name; code matching a literal must
        /// use the value.
        /// </summary>
        public const string RadioButtonLabel = "RadioButtionLabel";
        public const string MultiCheckboxGroup = "MultiCheckboxGroup";
        public const string ComboBoxLabel = "ComboBoxLabel";
        public const string MandatoryCheck = "MandatoryCheck";
        public const string Delete = "Delete";
        public const string Reorder = "Reorder";
        public const string LabelMatter = "LabelMatter";
        public const string LabelClient = "LabelClient";
        public const string IsClientMandatory = "IsClientMandatory";
        public const string IsMatterMandatory = "IsMatterMandatory";
        public const string MatterIsEnable = "MatterIsEnable";
        public const string DataSourceChecked = "DataSourceChecked";
        public const string DropDownDefault = "DropDownDefault";
        /// <summary>
        /// The value reads DateTimeFieldMandatory, which differs from the constant name
        /// DateFieldMandatory.
        /// </summary>
        public const string DateFieldMandatory = "DateTimeFieldMandatory";
    }
}
