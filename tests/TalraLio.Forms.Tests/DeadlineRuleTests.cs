/*
 * Checks which deadline actions and change reasons StateOptionsProvider offers for each operation.
 * The states are built from the API's DeadlineState and DeadlineAction objects and passed through
 * DeadlineStateViewModelBuilder. A shared helper gives a timed state with four actions whose flags
 * and targets differ, and each test filters that one state by operation. A separate test covers
 * NullableDateComparer's minute precision and where it puts a missing deadline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Helpers.Deadline;
using TalraLio.Client.Forms.Model;
using TalraLio.Client.Models.Helpers;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (deadline): which actions and reasons a deadline change offers. The states come from
    /// the API model through the Models part's DeadlineStateViewModelBuilder, as the form does.
    /// </summary>
    public class DeadlineRuleTests
    {
        private static DeadlineState TimedStateWithActions()
        {
            var timed = new DeadlineState { Id = 1, Text = "Timed", Options = DeadlineStateOptions.Timed };
            var otherTimed = new DeadlineState { Id = 2, Text = "Timed again", Options = DeadlineStateOptions.Timed };
            var missed = new DeadlineState { Id = 3, Text = "Missed", Options = DeadlineStateOptions.MissedState };

            // The local function sets every action's initial state to the timed state and links
            // each reason back to its action. It gives reason ids of id * 10 + position, so action
            // 11's only reason gets id 110.
            DeadlineAction Action(int id, DeadlineState target, DeadlineActionOptions options, params string[] reasons)
            {
                var action = new DeadlineAction { Id = id, Text = "action " + id, InitialState = timed, TargetState = target, Options = (int)options };
                action.Reasons = reasons.Select((r, i) => new ChangeReason { Id = id * 10 + i, Text = r, Action = action }).ToList();
                return action;
            }

            // The four actions differ only in flags and target. 11 has NoNowTaskCreation and
            // ShouldModifyOtherTasks. 12 lacks NoNowTaskCreation. 13 adds CarbonCopyAction to 11's
            // flags. 14 goes to the missed state with no flags.
            timed.Actions = new List<DeadlineAction>
            {
                Action(11, otherTimed, DeadlineActionOptions.NoNowTaskCreation | DeadlineActionOptions.ShouldModifyOtherTasks, "Client asked for more time"),
                Action(12, otherTimed, DeadlineActionOptions.ShouldModifyOtherTasks, "Deadline removed by author"),
                Action(13, otherTimed, DeadlineActionOptions.NoNowTaskCreation | DeadlineActionOptions.ShouldModifyOtherTasks | DeadlineActionOptions.CarbonCopyAction, "copy"),
                Action(14, missed, DeadlineActionOptions.None, "Late")
            };
            return timed;
        }

        [Fact]
        public void Adding_a_deadline_offers_only_timed_actions_that_create_no_new_task()
        {
            var state = new DeadlineStateViewModelBuilder().Build(TimedStateWithActions());

            var actions = new StateOptionsProvider().GetActionsForOperation(DeadlineOperation.Added, state);

            // Only action 11 is expected. 12 differs from it by lacking NoNowTaskCreation, 13 by
            // carrying CarbonCopyAction, and 14 by targeting a missed state, so each of those
            // differences is enough to drop an action.
            Assert.Equal(new[] { 11 }, actions.Select(a => a.Id).ToArray());
        }

        [Fact]
        public void Removing_and_modifying_a_deadline_ask_for_different_reasons()
        {
            var state = new DeadlineStateViewModelBuilder().Build(TimedStateWithActions());
            var provider = new StateOptionsProvider();

            // From the same state, removing yields the reason of action 12 and modifying yields
            // that of action 11. Removing offers a reason but no actions at all.
            var removed = provider.GetReasonsForOperation(DeadlineOperation.Removed, state).Select(r => r.DisplayText).ToArray();
            var modified = provider.GetReasonsForOperation(DeadlineOperation.Modified, state).Select(r => r.DisplayText).ToArray();

            Assert.Equal(new[] { "Deadline removed by author" }, removed);
            Assert.Equal(new[] { "Client asked for more time" }, modified);
            Assert.Empty(provider.GetActionsForOperation(DeadlineOperation.Removed, state));
        }

        [Fact]
        public void Deadlines_compare_to_the_minute_and_no_deadline_sorts_first()
        {
            var comparer = new NullableDateComparer();
            var at = new DateTime(2026, 3, 2, 9, 30, 5);

            // 40 seconds after 09:30:05 is 09:30:45, still the same minute, so the two compare
            // equal. A whole minute later compares as later, and a null deadline sorts before any
            // date.
            Assert.Equal(0, comparer.Compare(at, at.AddSeconds(40)));
            Assert.True(comparer.Compare(at, at.AddMinutes(1)) < 0);
            Assert.True(comparer.Compare(null, at) < 0);
            Assert.Equal(0, comparer.Compare(null, null));
        }

        [Fact]
        public void Under_a_due_date_limit_only_carbon_copy_missed_actions_give_missed_reasons()
        {
            var limit = new DeadlineState { Id = 21, Text = "Due date limit", Options = DeadlineStateOptions.DueDateLimit };
            var missed = new DeadlineState { Id = 22, Text = "Missed", Options = DeadlineStateOptions.MissedState };
            DeadlineAction Missed(int id, DeadlineActionOptions options, string reason)
            {
                var action = new DeadlineAction { Id = id, InitialState = limit, TargetState = missed, Options = (int)options };
                action.Reasons = new List<ChangeReason> { new ChangeReason { Id = id * 10, Text = reason, Action = action } };
                return action;
            }
            limit.Actions = new List<DeadlineAction>
            {
                Missed(31, DeadlineActionOptions.None, "Author away"),
                Missed(32, DeadlineActionOptions.CarbonCopyAction, "Waiting for client")
            };

            // Both actions lead to the missed state under a due date limit. Only 32, flagged
            // CarbonCopyAction, supplies its reason to GetMissedReasons, so a missed action
            // without that flag gives none.
            var state = new DeadlineStateViewModelBuilder().Build(limit);
            var reasons = new StateOptionsProvider().GetMissedReasons(state).Select(r => r.DisplayText).ToArray();

            Assert.Equal(new[] { "Waiting for client" }, reasons);
        }
    }
}
