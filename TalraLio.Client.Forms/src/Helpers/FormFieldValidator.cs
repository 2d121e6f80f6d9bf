/*
 * Revalidates every field in order, returns false if any field reports an error, and flags the
 * context when a required field has one.
 */
using TalraLio.Client.Forms.Interfaces;
using System.Collections.Generic;
using TalraLio.Client.Forms.Validation;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Helpers
{
    public class FormFieldValidator : IFormFieldValidator
    {
        public bool ValidateFormFields(List<IFormField> formFields, IValidationContext validationContext)
        {
            bool validated = true;

            if (formFields != null)
            {
                foreach (var field in formFields)
                {
                    field.Revalidate();
                    // Only the first failing field enters this block: the ForEach gives it focus
                    // and clears focus on the rest, then its own focus is reset, and a
                    // multi-select field is revalidated once more.
                    if (validated && !string.IsNullOrEmpty(field.Error))
                    {
                        formFields.ForEach(x => x.IsFocused = x == field);
                        field.IsFocused = false;
                        if (field.Type == ControlType.MultipleSelectListField)
                            field.Revalidate();
                        validated = false;
                    }
                    if (field.IsRequired && !string.IsNullOrEmpty(field.Error))
                    {
                        validationContext.RequiredFieldMissing = true;
                    }
                }
            }
            return validated;

        }
    }
}
