/*
 * Change to apply to an attachment; None is the zero default.
 */
namespace TalraLio.Module.Tasks.Models
{
    public enum AttachmentOperation
    {
        None,
        Add,
        Update,
        Delete
    }
}
