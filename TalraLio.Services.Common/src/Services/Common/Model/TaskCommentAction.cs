/*
 * Comment change actions; None is 0, so an unset value means no action.
 */
namespace TalraLio.Services.Common.Model
{
    public enum TaskCommentAction
    {
        None,
        Add,
        Update,
        Delete,
    }
}
