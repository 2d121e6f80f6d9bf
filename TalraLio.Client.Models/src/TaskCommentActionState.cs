namespace TalraLio.Client.Models
{
    /// <summary>
    /// What is to happen to a comment at the next commit, as the comment view models set
    /// TaskComment.Action. The values are the client API's comment sync actions (no action 0,
    /// create 1, update 2, delete 3), which its upload reads back.
    /// </summary>
    public static class TaskCommentActionState
    {
        public enum TaskCommentAction
        {
            None = 0,
            Created = 1,
            Modified = 2,
            Delete = 3
        }
    }

    /// <summary>
    /// TaskComment.Action values as plain integers, for code that copies or filters comments (the
    /// split helpers): a copied comment is inserted, i.e. created at the next commit.
    /// </summary>
    public static class TaskCommentAction
    {
        public const int Insert = (int)TaskCommentActionState.TaskCommentAction.Created;

        public const int Delete = (int)TaskCommentActionState.TaskCommentAction.Delete;
    }
}
