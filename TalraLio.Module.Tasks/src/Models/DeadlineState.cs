/*
 * One deadline state with long and short texts, options from the API model, and the DeadlineAction
 * entries that can be taken from it.
 */
namespace TalraLio.Module.Tasks.Models
{
    using Deadline = Client.API.Model.Deadline;

    internal class DeadlineState
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public Deadline.DeadlineStateOptions Options { get; set; }
        public string ShortText { get; set; }
        public DeadlineAction[] Actions { get; set; }
    }
}
