/*
 * One selectable change reason, with its id and text and whether a comment must go with it.
 */
namespace TalraLio.Module.Tasks.Models
{
    internal class ChangeReason
    {
        public int Id { get; set; }
        public bool RequiresComment { get; set; }
        public string Text { get; set; }
    }
}
