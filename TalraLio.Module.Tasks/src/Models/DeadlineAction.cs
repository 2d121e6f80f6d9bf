/*
 * One action offered in a deadline state. It moves from InitialStateId to TargetStateId and
 * carries its text, a DeadlineActionType from the API model, integer options and the ChangeReason
 * entries that may be offered for it.
 */
namespace TalraLio.Module.Tasks.Models
{
    using Deadline = Client.API.Model.Deadline;

    internal class DeadlineAction
    {
        public int Id { get; set; }
        public int InitialStateId { get; set; }
        public int TargetStateId { get; set; }
        public int Options { get; set; }

        public string Text { get; set; }
        public Deadline.DeadlineActionType Type { get; set; }
        public ChangeReason[] Reasons { get; set; }
    }
}
