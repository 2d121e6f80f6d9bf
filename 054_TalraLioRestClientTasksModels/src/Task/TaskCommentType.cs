namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>The kind of a task comment: a plain comment or one tied to a position in the audio.</summary>
    public enum TaskCommentType
    {
        Comment,
        Position
    }
}
