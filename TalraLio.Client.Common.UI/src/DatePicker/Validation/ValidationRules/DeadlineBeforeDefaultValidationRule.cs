/*
 * Warns about a date that lies at or after the current clock time but before a set default date.
 */
using System;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules
{
    public class DeadlineBeforeDefaultValidationRule : DateTimeValidationRule
    {
        public DeadlineBeforeDefaultValidationRule(string validationMessage, DateTime defaultDateTime) : base(validationMessage)
        {
            DefaultDateTime = defaultDateTime;
        }

        public override DateValidationResult ValidateDateTime(DateTime dateTime)
        {
            // Example: default 17:00 and now 09:00 give Warn for 12:00, and Valid for both 08:00
            // (already past) and 17:00 (not before the default).
            return dateTime >= DefaultDateTime || dateTime < DateTime.Now ? 
                DateValidationResult.Valid : 
                DateValidationResult.Warn;
        }

        public DateTime DefaultDateTime { get; set; }
    }
}
