/*
 * Kinds of task comment; Position is 0 and Generic is 1.
 */
namespace TalraLio.NetCommon
{
    public enum TaskCommentType
    {
        Position = 0,
        Generic
    }
}
