/*
 * Choices of author search scope; AllUsers has value zero and is the default.
 */
namespace TalraLio.Client.Common.UI.UserSearch.Enums
{
    public enum AuthorSearchMode
    {
        AllUsers,
        RelatedOnly,
        None
    }
}
