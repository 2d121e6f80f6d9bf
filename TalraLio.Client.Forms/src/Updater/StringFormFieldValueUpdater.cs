/*
 * Sets a string field's current value from the attribute map keyed by its
 * CustomProfilingFieldName, or from its default value when that key is absent.
 */
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class StringFormFieldValueUpdater : IFormFieldValueUpdater
    {
        public void ApplyValue(IFormField field, IDictionary<string, string> customAttributesValues)
        {
            FieldViewModelBase<string> viewModel = field as FieldViewModelBase<string>;
            if (viewModel == null)
            {
                return;
            }
            if (customAttributesValues.ContainsKey(viewModel.CustomProfilingFieldName))
            {
                string value = customAttributesValues[viewModel.CustomProfilingFieldName];
                // Only the exact texts "True" and "False" become "1" and "0"; other casing, such
                // as "true", is kept as given.
                if (value == "True")
                {
                    viewModel.CurrentValue = "1";
                }
                else if (value == "False")
                {
                    viewModel.CurrentValue = "0";
                }
                else
                {
                    viewModel.CurrentValue = value;
                }
            }
            else
            {
                viewModel.CurrentValue = viewModel.DefaultValue;
            }
        }
    }
}
