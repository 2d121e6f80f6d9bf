/*
 * Sets a DateTime form field's current value from the saved attribute keyed by its profiling name,
 * or else from its default string.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class DateTimeFormFieldValueUpdater : IFormFieldValueUpdater
    {
        public void ApplyValue(IFormField formfield, IDictionary<string, string> customAttributes)
        {
            var dateTimeFormField = formfield as FieldViewModelBase<DateTime>;
            if (dateTimeFormField == null)
            {
                return;
            }
            // If parsing fails, TryParse still writes default(DateTime), which is
            // DateTime.MinValue, so the field never keeps an earlier value.
            var dateTime=new DateTime();
            if (customAttributes.ContainsKey(dateTimeFormField.CustomProfilingFieldName))
            {
                // Parsing follows the current culture, so "03/04/2024" reads as March 4 in en-US
                // but April 3 in en-GB.
                DateTime.TryParse(customAttributes[dateTimeFormField.CustomProfilingFieldName], out dateTime);
                dateTimeFormField.CurrentValue = dateTime;
            }
            else
            {
                // With no saved attribute the field falls back to its default.
                DateTime.TryParse(dateTimeFormField.DefaultValue, out dateTime);
                dateTimeFormField.CurrentValue = dateTime;
            }
        }
    }
}
