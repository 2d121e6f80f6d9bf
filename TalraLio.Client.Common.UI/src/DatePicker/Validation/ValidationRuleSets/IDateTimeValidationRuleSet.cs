/*
 * Exposes a sequence of date-time rules, such as DeadlineValidationRuleSet supplies, for a
 * validator to apply.
 */
using System.Collections.Generic;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;

namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets
{
    public interface IDateTimeValidationRuleSet
    {
        IEnumerable<IDateTimeValidationRule> ValidationRules { get; }
    }
}
