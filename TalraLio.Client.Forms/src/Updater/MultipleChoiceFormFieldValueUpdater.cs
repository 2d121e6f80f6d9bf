/*
 * Sets a multiple-choice field's current value and option selections from a map of custom
 * attribute values, falling back to the field's default value when its name is not in the map.
 * ComboBox and RadioButton fields select the option whose Value matches, and multi-select
 * drop-downs select every listed option. Fields with the other-option property can also take free
 * text for their other option from the same map. Nothing is applied while IsBlankForm is set or
 * when the field is not a multiple-choice field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Logging;
using static TalraLio.NetCommon.Forms;
using FormConstants = TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Updater
{
    public class MultipleChoiceFormFieldValueUpdater : IMultipleChoiceFormFieldValueUpdater
    {
        /// <summary>
        /// When true, ApplyValue returns at once and leaves the field unchanged.
        /// </summary>
        public bool IsBlankForm { get; set; }

        public void ApplyValue(IFormField field, IDictionary<string, string> customAttributesValues)
        {
            var multipleChoiceField = field as IMultipleChoiceFormField;

            if (IsBlankForm)
            {
                return;
            }
            if (multipleChoiceField == null)
            {
                return;
            }

            // The map is keyed by the field's CustomProfilingFieldName, and a missing key gives
            // DefaultValue.
            multipleChoiceField.CurrentValue = customAttributesValues.ContainsKey(multipleChoiceField.CustomProfilingFieldName)
                ? customAttributesValues[multipleChoiceField.CustomProfilingFieldName]
                : multipleChoiceField.DefaultValue;

            if (multipleChoiceField.Type == ControlType.MultiSelectDropDown && customAttributesValues.ContainsKey(multipleChoiceField.CustomProfilingFieldName))
            {
                multipleChoiceField.CurrentValue = customAttributesValues[multipleChoiceField.CustomProfilingFieldName];
            }

            if (multipleChoiceField.Type == ControlType.ComboBox || multipleChoiceField.Type == ControlType.RadioButton)
            {
                if (multipleChoiceField is IMultipleChoiceFormField<FormFieldOption>)
                {
                    // Options are matched by exact Value. With no match every option is cleared;
                    // with a match only that option is touched.
                    var item = ((IMultipleChoiceFormField<FormFieldOption>)multipleChoiceField).Items
                        .FirstOrDefault(x => x.Value == multipleChoiceField.CurrentValue);
                    if (item != null)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        foreach (
                            FormFieldOption fieldOption in ((IMultipleChoiceFormField<FormFieldOption>)multipleChoiceField).Items)
                        {
                            fieldOption.IsSelected = false;
                        }
                    }
                    // A trailing VALUE in any letter case is cut from the current value, so
                    // "OtherValue" becomes "Other" (length 10 minus 5). This runs after selection,
                    // so matching used the full string.
                    if (!string.IsNullOrWhiteSpace(multipleChoiceField.CurrentValue)
                        && multipleChoiceField.CurrentValue.ToUpper().EndsWith("VALUE"))
                    {
                        multipleChoiceField.CurrentValue = multipleChoiceField.CurrentValue.Substring(0,
                            multipleChoiceField.CurrentValue.Length - 5);
                    }
                }
            }
            if (multipleChoiceField.Type == ControlType.MultiSelectDropDown
                && multipleChoiceField is IMultipleChoiceFormField<FormFieldOption>)
            {
                // Multi-select values are stored as one string joined by "%|%", so "A%|%B" selects
                // options A and B. A null current value selects no option.
                var options = multipleChoiceField.CurrentValue == null
                    ? new string[0]
                    : multipleChoiceField.CurrentValue.Split(new[] { "%|%" },
                    StringSplitOptions.None);
                // After these two passes each option is selected exactly when its Value is one of
                // the split parts.
                foreach (FormFieldOption option in ((IMultipleChoiceFormField<FormFieldOption>)multipleChoiceField).Items
                    .Where(x => options.Any(y => y == x.Value)))
                {
                    option.IsSelected = true;
                }
                foreach (FormFieldOption option in ((IMultipleChoiceFormField<FormFieldOption>)multipleChoiceField).Items
                    .Where(u => options.All(y => y != u.Value)))
                {
                    option.IsSelected = false;
                }
            }
            if (multipleChoiceField.ControlProperties.ContainsKey(FormConstants.OtherOptionProperty)
                && multipleChoiceField is IMultipleChoiceFormField<FormFieldOption>)
            {
                // The copy holds the same option objects, so changes made through it reach the
                // field's own options; the copy makes List.Find available.
                List<FormFieldOption> items =
                    new List<FormFieldOption>(((IMultipleChoiceFormField<FormFieldOption>)multipleChoiceField).Items);

                if (multipleChoiceField.Type == ControlType.MultiSelectDropDown)
                {
                    // The other option is the first whose Value contains OtherOptionIdentifier.
                    // Its free text is looked up in the map under that option's Value, not under
                    // the field's name.
                    FormFieldOption otherOption =
                        items.Find(x => x.Value.ToString().Contains(FormConstants.OtherOptionIdentifier));
                    if (otherOption != null)
                    {
                        otherOption.IsOtherOptionEnabled = false;
                    }
                    // The other-option text stays disabled unless the map holds text for it; in
                    // that case the option is also selected and enabled.
                    if (otherOption != null && customAttributesValues.ContainsKey(otherOption.Value))
                    {
                        otherOption.OtherOptionValue = customAttributesValues[otherOption.Value];
                        otherOption.IsSelected = true;
                        otherOption.IsOtherOptionEnabled = true;
                    }
                }
                if (multipleChoiceField.Type == ControlType.ComboBox)
                {
                    FormFieldOption otherOption =
                        items.Find(x => x.Value.ToString().Contains(FormConstants.OtherOptionIdentifier));
                    if (otherOption != null && !IsBlankForm)
                    {
                        otherOption.IsOtherOptionEnabled = false;
                    }
                    if (otherOption != null && customAttributesValues.ContainsKey(otherOption.Value))
                    {
                        otherOption.OtherOptionValue = customAttributesValues[otherOption.Value];
                        // For a combo box, the current value set above is replaced by the other
                        // option's DisplayName.
                        multipleChoiceField.CurrentValue = otherOption.DisplayName;
                        otherOption.IsSelected = true;
                        otherOption.IsOtherOptionEnabled = true;
                    }
                }
            }
        }
    }
}
