namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>The kind of a task comment: one tied to a position in the audio or a plain comment. Its values are the
    /// client's (Position 0, Generic 1), which 018's task mappers cast them to and from.</summary>
    public enum TaskCommentType
    {
        Position,
        Comment
    }
}
