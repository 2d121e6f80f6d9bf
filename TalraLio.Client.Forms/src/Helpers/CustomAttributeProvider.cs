/*
 * Builds a string-to-string map of custom profiling attributes from a form's fields, tagged with
 * the form instance Guid. Each field with both a profiling name and value adds one entry, and
 * multi-select fields add their selected option values joined by the delimiter. Radio and
 * multi-select fields that have the other-option property also add the other option's
 * value-to-text pair. A duplicate key is logged and only that field is skipped, so the remaining
 * fields are still processed.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Logging;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Helpers
{
    public class CustomAttributeProvider : ICustomAttributeProvider
    {

        /// <summary>
        /// Generate Custom Form Field Attributes
        /// </summary>
        /// <param name="fields">The actual form fields on the BHForm</param>
        /// <param name="bhFormInstanceId">The BHForm Instance Id.</param>
        /// <returns>Dictionary of Custom Form Field Attributes</returns>
        public IDictionary<string, string> Generate(IList<IFormField> fields, Guid bhFormInstanceId)
        {
            IDictionary<string, string> customFormFieldAttributes = new Dictionary<string, string>();
            // The Guid is checked before the fields, so an empty Guid throws even when there are
            // no fields.
            if (bhFormInstanceId == Guid.Empty)
                throw new ArgumentException("BHFormInstanceId");

            // With null or no fields the result is an empty dictionary, without the instance id
            // entry.
            if (fields != null && fields.Count > 0)
            {
                foreach (var field in fields)
                {
                    try
                    {
                        if (field.CustomProfilingFieldName != null && field.CustomProfilingFieldValue != null)
                        {
                            if (field.Type == ControlType.MultipleSelectListField)
                            {
                                List<FormFieldOption> list = new List<FormFieldOption>(((IMultipleChoiceFormField<FormFieldOption>)field).Items);
                                List<FormFieldOption> filteredOptions = list.FindAll(x => x.IsSelected);
                                var customProfilingFieldValue = string.Empty;
                                foreach (var filteredOption in filteredOptions)
                                {
                                    // Each selected value is prepended, so the result is in
                                    // reverse list order: selecting A then B gives A plus
                                    // delimiter, then B, delimiter, A, delimiter.
                                    customProfilingFieldValue = filteredOption.Value + ValueDelimiter + customProfilingFieldValue;
                                }
                                // TrimEnd removes every trailing character found in the delimiter,
                                // not just one delimiter string; with nothing selected the value
                                // stays empty.
                                customProfilingFieldValue = customProfilingFieldValue.TrimEnd(ValueDelimiter.ToCharArray());

                                customFormFieldAttributes.Add(field.CustomProfilingFieldName, customProfilingFieldValue);
                            }
                            else
                            {
                                customFormFieldAttributes.Add(field.CustomProfilingFieldName, field.CustomProfilingFieldValue);
                            }

                        }

                        // Pass "Other" option text value
                        if (field.Type == ControlType.RadioButtonListField || field.Type == ControlType.MultipleSelectListField)
                        {
                            if(field.ControlProperties.ContainsKey(OtherOptionProperty))
                            {
                                List<FormFieldOption> list = new List<FormFieldOption>(((IMultipleChoiceFormField<FormFieldOption>)field).Items);
                                // Only the first option with the other option enabled is used; its
                                // Value becomes the key and its typed-in text the value.
                                var selectedOtherOption = list.Find(x => x.IsOtherOptionEnabled == true);
                            
                                if( selectedOtherOption != null)
                                {
                                    customFormFieldAttributes.Add(selectedOtherOption.Value, selectedOtherOption.OtherOptionValue);
                                }
                            }                          
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate key; the rest of
                        // this field's steps are then skipped and the loop goes on to the next
                        // field.
                        CalriNor.Error("Cannot process two Custom form fields with the same ID");
                        CalriNor.Exception(ex);
                    }
                }
                
                // Added after all fields, and only when there was at least one field.
                customFormFieldAttributes.Add("BHFormInstanceId", bhFormInstanceId.ToString());
            }

            return customFormFieldAttributes;
        }
    }
}
