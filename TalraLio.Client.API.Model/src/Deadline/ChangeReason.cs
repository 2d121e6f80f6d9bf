/*
 * Reason that can be given for a deadline action, which may also require a comment.
 */
namespace TalraLio.Client.API.Model.Deadline
{
    public class ChangeReason
    {
        public int Id { get; set; }

        public bool RequiresComment { get; set; }

        public string Text { get; set; }

        public DeadlineAction Action { get; set; }
    }
}
