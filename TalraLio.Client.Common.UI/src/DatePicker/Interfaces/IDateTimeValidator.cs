/*
 * Contract for checking a date-time against a general rule set or a deadline rule set.
 * ValidateDateTime takes an isDeadline flag that defaults to false, and FailureMessages exposes
 * the related messages.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;

namespace TalraLio.Client.Common.UI.DatePicker.Interfaces
{
    public interface IDateTimeValidator
    {
        IDateTimeValidationRuleSet RuleSet { get; set; }
        IDateTimeValidationRuleSet DeadlineValidationRuleSet { get; set; }
        DateValidationResult ValidateDateTime(DateTime dateTime, bool isDeadline = false);
        IEnumerable<string> FailureMessages { get; }
    }
}
