using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Constants
{
    public static class VisibilityCondition
    {
        /// <summary>
        /// These state strings are compared against condition values, so changing them breaks
        /// conditions that are already saved.
        /// </summary>
        public const string CheckboxFieldCheckedState = "Checked";
        public const string CheckboxFieldUncheckedState = "Unchecked";

        /// <summary>
        /// Only the control types listed here can drive a section's visibility condition.
        /// </summary>
        public static readonly ControlType[] SupportedVisibilityConditionControlTypes =
        {
            ControlType.CheckBox
        };
    }
}
