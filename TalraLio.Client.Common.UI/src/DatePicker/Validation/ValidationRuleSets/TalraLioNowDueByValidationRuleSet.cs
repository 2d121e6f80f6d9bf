/*
 * Builds the due-by rule list in a fixed order: first a rule that rejects times not after now,
 * then a warning rule whose default date starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.Properties;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets
{
    public class TalraLioNowDueByValidationRuleSet : IDateTimeValidationRuleSet
    {
        private readonly List<IDateTimeValidationRule> _rules;

        public TalraLioNowDueByValidationRuleSet()
        {
            // With a zero offset the first rule marks Invalid anything not strictly later than
            // now. The second rule passes every date until a caller sets its DefaultDateTime,
            // because every date is >= MinValue.
            _rules = new List<IDateTimeValidationRule>
            {
                new MinimumTimeFromNowRule(
                    Resources.DueByMustBeInFuture,
                    new TimeSpan(0, 0, 0, 0),
                    new DateTimeWrapper()),
                new DeadlineBeforeDefaultValidationRule(
                    Resources.DueByBeforeSuggestedMinimum,
                    DateTime.MinValue)
            };
        }

        public IEnumerable<IDateTimeValidationRule> ValidationRules => _rules;
    }
}
