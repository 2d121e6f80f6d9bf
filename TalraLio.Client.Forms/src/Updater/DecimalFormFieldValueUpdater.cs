/*
 * Sets a decimal form field's current value from the matching saved attribute or from its default,
 * parsing with the current culture.
 */
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class DecimalFormFieldValueUpdater : IFormFieldValueUpdater
    {
        public void ApplyValue(IFormField formfield, IDictionary<string, string> customAttributes)
        {
            var decimalFormField = formfield as FieldViewModelBase<decimal>;
            if (decimalFormField == null)
            {
                return;
            }
            decimal value;
            if (customAttributes.ContainsKey(decimalFormField.CustomProfilingFieldName))
            {
                // On a parse failure value is 0. Under en-US, "1,5" parses as 15 because the comma
                // is read as a group separator.
                decimal.TryParse(customAttributes[decimalFormField.CustomProfilingFieldName], out value);
                decimalFormField.CurrentValue = value;
            }
            else
            {
                // A missing or unparsable default also gives 0.
                decimal.TryParse(decimalFormField.DefaultValue, out value);
                decimalFormField.CurrentValue = value;
            }

        }
    }
}
