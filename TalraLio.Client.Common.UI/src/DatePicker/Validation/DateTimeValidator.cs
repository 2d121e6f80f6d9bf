/*
 * Runs one date through every rule of one of two rule sets and returns a single verdict. Failure
 * messages are collected alongside it. The caller picks the set with isDeadline. FailureMessages
 * holds only what the most recent call that actually ran rules produced, so it must be read after
 * ValidateDateTime and before the next call.
 */
using System.Collections.Generic;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;

namespace TalraLio.Client.Common.UI.DatePicker.Validation
{
    public class DateTimeValidator : IDateTimeValidator
    {
        public IDateTimeValidationRuleSet RuleSet { get; set; }

        public IDateTimeValidationRuleSet DeadlineValidationRuleSet { get; set; }

        public DateTimeValidator()
        {
            // Starts as an empty list so FailureMessages is never null, even before the first
            // validation.
            FailureMessages = new List<string>();
        }

        public DateValidationResult ValidateDateTime(System.DateTime dateTime, bool isDeadline = false)
        {
            var validationRuleSet = isDeadline ? DeadlineValidationRuleSet : RuleSet;

            // A null chosen set means no checks at all: Valid is returned and FailureMessages
            // keeps whatever the previous call left in it.
            if (validationRuleSet == null)
                return DateValidationResult.Valid;

            var messages = new List<string>();

            DateValidationResult worstDateValidationResult = DateValidationResult.Valid;

            foreach (IDateTimeValidationRule validationRule in validationRuleSet.ValidationRules)
            {
                var ruleResult = validationRule.ValidateDateTime(dateTime);

                if (ruleResult != DateValidationResult.Valid)
                {
                    // Every rule runs and every failure message is kept; the result returned
                    // is the first failing rule's, as earlier rules are the more severe.
                    if (worstDateValidationResult == DateValidationResult.Valid)
                        worstDateValidationResult = ruleResult;
                    messages.Add(validationRule.ValidationMessage);
                }
            }

            // A new list replaces the previous one, so messages never carry over between calls,
            // and an all-valid run leaves it empty.
            FailureMessages = messages;

            return worstDateValidationResult;
        }

        public IEnumerable<string> FailureMessages { get; private set; }
    }
}
