/*
 * User account state, stored as 0, 1 or 2.
 */
namespace TalraLio.Core
{
    public enum UserStatus
    {
        Active = 0,
        Inactive = 1,
        Disabled = 2
    }
}
