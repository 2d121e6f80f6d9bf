/*
 * Kind of task comment; Position is the default zero value.
 */
namespace TalraLio.Client.API.Model
{
    public enum TaskCommentType
    {
        Position,

        Generic
    }
}
