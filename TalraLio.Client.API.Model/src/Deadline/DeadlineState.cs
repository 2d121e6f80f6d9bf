/*
 * A state within a deadline rule set, with a collection of actions and flag options that
 * DeadlineAction.Type reads to classify transitions.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Deadline
{
    public class DeadlineState
    {
        public int Id { get; set; }

        public string Text { get; set; }

        public DeadlineStateOptions Options { get; set; }

        public ICollection<DeadlineAction> Actions { get; set; }

        public string ShortText { get; set; }

        public DeadlineRuleSet RuleSet { get; set; }
    }
}
