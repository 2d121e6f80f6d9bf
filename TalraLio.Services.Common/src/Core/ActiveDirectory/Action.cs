/*
 * Lists the operations a directory job can apply to users and AD groups.
 */
namespace TalraLio.Core.ActiveDirectory
{
    public enum Action
    {
        Create,
        Update,
        DeletePending,
        Delete,
        CreateAdGroup,
        UpdateAdGroup,
        DeleteAdGroup
    }
}
