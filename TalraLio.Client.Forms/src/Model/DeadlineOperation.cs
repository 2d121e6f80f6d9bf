/*
 * Kinds of change that can apply to a deadline, including no change at all.
 */
namespace TalraLio.Client.Forms.Model
{
    public enum DeadlineOperation
    {
        None,
        Retained,
        Added,
        Removed,
        Modified
    }
}
