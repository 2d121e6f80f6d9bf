/*
 * Flags any date at or before the wrapper's Now with a warning and passes every later date.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules
{
    public class DeadlineValidationRule : DateTimeValidationRule
    {
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public DeadlineValidationRule(string validationMessage, IDateTimeWrapper dateTimeWrapper) : base(validationMessage)
        {
            _dateTimeWrapper = dateTimeWrapper;
        }

        public override DateValidationResult ValidateDateTime(DateTime dateTime)
        {
            // The boundary counts as past, so a date equal to Now gives Warn. This rule yields
            // only Warn or Valid, never Invalid.
            return dateTime <= _dateTimeWrapper.Now
                ? DateValidationResult.Warn
                : DateValidationResult.Valid;
        }
    }
}
