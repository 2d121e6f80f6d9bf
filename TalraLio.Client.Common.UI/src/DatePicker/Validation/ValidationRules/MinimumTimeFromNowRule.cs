/*
 * Rejects a date unless it lies strictly beyond the wrapper's current time plus a fixed offset
 * given at construction.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Wrappers;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules
{
    public class MinimumTimeFromNowRule : DateTimeValidationRule
    {
        private readonly TimeSpan _timeFromCurrent;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public MinimumTimeFromNowRule(string validationMessage, TimeSpan timeFromCurrent, IDateTimeWrapper dateTimeWrapper) : base(validationMessage)
        {
            _timeFromCurrent = timeFromCurrent;
            _dateTimeWrapper = dateTimeWrapper;
        }

        public override DateValidationResult ValidateDateTime(DateTime dateTime)
        {
            // Example: Now 10:00 and an offset of 30 minutes give a minimum of 10:30. Because the
            // test is <=, 10:30 itself is Invalid and 10:31 is Valid.
            var minDateTime = _dateTimeWrapper.Now + _timeFromCurrent;
            
            return dateTime <= minDateTime
                ? DateValidationResult.Invalid
                : DateValidationResult.Valid;
        }
    }
}
