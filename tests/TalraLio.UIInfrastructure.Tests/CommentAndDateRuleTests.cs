/*
 * Checks how TaskCommentViewModelCollection turns edits into the action the next commit will
 * carry, and the rules DateTimeValidator applies to deadlines. A comment moves from Created or
 * existing, through Modified, to Delete or removal, depending on its text. The validator applies
 * the deadline rule set only when isDeadline is true.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.DatePicker.Validation;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules;
using TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRuleSets;
using TalraLio.Client.Models;
using Xunit;
using Action = TalraLio.Client.Models.TaskCommentActionState.TaskCommentAction;

namespace TalraLio.UIInfrastructure.Tests
{
    /// <summary>
    /// 040 comment view models (what a comment edit leaves for the next commit) and 032 date
    /// picker validation (the deadline rules a task's due date goes through).
    /// </summary>
    public class CommentAndDateRuleTests
    {
        [Fact]
        public void Comments_EditMarksModified_BlankingDeletesOrDropsNewOnes()
        {
            var comments = new TaskCommentViewModelCollection(new DateTimeWrapper());
            // The comment that already carries Delete is not kept, so only one of the two is left.
            comments.AddRange(new[]
            {
                new TaskComment { Id = Guid.NewGuid(), Comment = "kept", Date = DateTime.UtcNow },
                new TaskComment { Id = Guid.NewGuid(), Comment = "gone", Date = DateTime.UtcNow, Action = (int)Action.Delete },
            });
            Assert.Single(comments);

            var existing = comments.Single();
            // Editing the text alone switches Action to Modified and stamps ModifiedDate.
            existing.Comment = "edited";
            Assert.Equal((int)Action.Modified, existing.Action);
            Assert.NotNull(existing.ModifiedDate);

            existing.Comment = "";
            // An existing comment left blank is marked Delete once validated.
            comments.ValidateComment(existing);
            Assert.Equal((int)Action.Delete, existing.Action);

            comments.Add(new TaskComment { Id = Guid.NewGuid(), Comment = "new", Action = (int)Action.Created });
            var created = comments.Last();
            // Whitespace counts as blank. A comment that was only Created is removed outright
            // rather than marked Delete.
            created.Comment = " ";
            comments.ValidateComment(created);
            Assert.DoesNotContain(created, comments);
        }

        [Fact]
        public void DeadlineRules_WarnForPastDates_WithTheResourceMessage()
        {
            // Only the deadline rule set is assigned, so ordinary dates have no rules to fail.
            var validator = new DateTimeValidator { DeadlineValidationRuleSet = new DeadlineValidationRuleSet() };

            Assert.Equal(DateValidationResult.Valid, validator.ValidateDateTime(DateTime.Now.AddHours(1), isDeadline: true));
            Assert.Empty(validator.FailureMessages);

            // One hour in the past gives Warn rather than a hard failure, and exactly one message.
            Assert.Equal(DateValidationResult.Warn, validator.ValidateDateTime(DateTime.Now.AddHours(-1), isDeadline: true));
            Assert.Equal(new[] { "The deadline cannot be set to the past" }, validator.FailureMessages);

            // No rule set for ordinary dates: everything passes.
            Assert.Equal(DateValidationResult.Valid, validator.ValidateDateTime(DateTime.MinValue));
        }
    }
}
