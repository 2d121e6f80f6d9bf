/*
 * Sets a boolean form field's current value from saved custom attributes, or from the field's
 * default when no attribute exists for it.
 */
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class BoolFormFieldValueUpdater : IFormFieldValueUpdater
    {
        public void ApplyValue(IFormField formfield, IDictionary<string, string> customAttributes)
        {
            // Any other field type is ignored without error, so the caller must pick the matching
            // updater.
            var boolFormField = formfield as FieldViewModelBase<bool>;
            if (boolFormField == null)
            {
                return;
            }
            bool value;
            // The field's CustomProfilingFieldName is the dictionary key, so lookup is exact and
            // case-sensitive under the default comparer.
            if (customAttributes.ContainsKey(boolFormField.CustomProfilingFieldName))
            {
                // bool.TryParse accepts only "true" or "false", ignoring case, and leaves value
                // false on failure. A saved "1" therefore becomes false.
                bool.TryParse(customAttributes[boolFormField.CustomProfilingFieldName], out value);
                boolFormField.CurrentValue = value;
            }
            else
            {
                // Defaults may be written as "1" or "0", which bool.TryParse would reject, so they
                // are mapped here first.
                if (boolFormField.DefaultValue.Equals("1"))
                {
                    boolFormField.CurrentValue = true;
                }
                else if (boolFormField.DefaultValue.Equals("0"))
                {
                    boolFormField.CurrentValue = false;
                }
                else
                {
                    bool.TryParse(boolFormField.DefaultValue, out value);
                    boolFormField.CurrentValue = value;
                }
            }

        }
    }
}
