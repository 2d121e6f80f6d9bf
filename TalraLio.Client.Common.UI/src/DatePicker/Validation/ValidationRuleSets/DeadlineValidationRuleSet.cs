/*
 * Builds the fixed rule list for deadline dates: first a rule with the past-deadline message and a
 * DateTimeWrapper, then a rule with the before-suggested-minimum message whose reference date
 * starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.Properties;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets
{
    public class DeadlineValidationRuleSet : IDateTimeValidationRuleSet
    {
        private readonly List<IDateTimeValidationRule> _rules;

        public DeadlineValidationRuleSet()
        {
            _rules = new List<IDateTimeValidationRule>
            {
                new DeadlineValidationRule(Resources.DeadlineSetToPast, new DateTimeWrapper()),
                new DeadlineBeforeDefaultValidationRule(Resources.DueByBeforeSuggestedMinimum, DateTime.MinValue)
            };
        }

        /// <summary>
        /// Returns the same list instance on every access, in the order built above.
        /// </summary>
        public IEnumerable<IDateTimeValidationRule> ValidationRules => _rules;
    }
}
