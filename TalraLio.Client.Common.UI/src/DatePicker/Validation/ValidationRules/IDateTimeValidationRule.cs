/*
 * Defines the outcomes a date-time check can report, and a rule contract that pairs a message with
 * a check returning one outcome.
 */
using System;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules
{
    public enum DateValidationResult
    {
        Valid,
        Invalid,
        Warn,
        DateNotSet,
        InPast
    }

    public interface IDateTimeValidationRule
    {
        string ValidationMessage { get; }
        DateValidationResult ValidateDateTime(DateTime dateTime);
    }
}
