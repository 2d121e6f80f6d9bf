/*
 * Sets a nullable int field's current value from the attribute map, or from its default value when
 * the field's name is not a key.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class NullableIntFormFieldValueUpdater : IFormFieldValueUpdater
    {
        public void ApplyValue(IFormField formfield, IDictionary<string, string> customAttributes)
        {
            FieldViewModelBase<int?> viewModel = formfield as FieldViewModelBase<int?>;
            if (viewModel == null)
            {
                return;
            }
            // An empty value gives null. Text that does not parse gives 0, because TryParse leaves
            // its output at 0: "42" gives 42, "" gives null and "abc" gives 0.
            if (customAttributes.ContainsKey(viewModel.CustomProfilingFieldName))
            {
                if (string.IsNullOrEmpty(customAttributes[viewModel.CustomProfilingFieldName]))
                {
                    viewModel.CurrentValue = null;
                    return;
                }
                int intValue;
                Int32.TryParse(customAttributes[viewModel.CustomProfilingFieldName], out intValue);
                viewModel.CurrentValue = intValue;
            }
            else
            {
                // The string default value follows the same rules as a value taken from the map.
                if (string.IsNullOrEmpty(viewModel.DefaultValue))
                {
                    viewModel.CurrentValue = null;
                    return;
                }
                int intValue;
                Int32.TryParse(viewModel.DefaultValue, out intValue);
                viewModel.CurrentValue = intValue;
            }
        }
    }
}
