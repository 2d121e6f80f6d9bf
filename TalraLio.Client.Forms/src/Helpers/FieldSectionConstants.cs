/*
 * String constants for the forms designer: twelve profile strings, one section string, four
 * control names, and two further strings, DragDrop and field.
 */
namespace TalraLio.Client.Forms.Helpers
{
    public static class FieldSectionConstants
    {
        /// <summary>
        /// Every profile value starts with an underscore and ends in Profile. Only this first one
        /// keeps a capital letter after the underscore, so copy the values exactly.
        /// </summary>
        public const string FormSection_TextBoxProfile = "_TextBoxProfile";
        public const string FormSection_largeTextBoxProfile = "_largeTextBoxProfile";
        public const string FormSection_numericTextBoxProfile = "_numericTextBoxProfile";
        public const string FormSection_comboBoxProfile = "_comboBoxProfile";
        public const string FormSection_checkBoxProfile = "_checkBoxProfile";
        public const string FormSection_radioButtonProfile = "_radioButtonProfile";
        public const string FormSection_multiCheckBoxProfile = "_multiCheckBoxProfile";
        public const string FormSection_dateTimeProfile = "_dateTimeProfile";
        public const string FormSection_clientMatterProfile = "_clientMatterProfile";
        public const string FormSection_instructionProfile = "_instructionProfile";
        public const string FormSection_externalIdProfile = "_externalIdProfile";
        public const string FormSection_attachmentPageCountProfile = "_attachmentPageCountProfile";

        /// <summary>
        /// Uses the same leading-underscore form as the profile values.
        /// </summary>
        public const string FormSection_section = "_Section";

        public const string TextBox = "TextBox";
        public const string LargeTextBox = "LargeTextBox";
        public const string NumericTextBox = "NumericTextBox";
        public const string Matter = "Matter";

        public const string DragDrop = "DragDrop";
        public const string field = "field";
    }
}
