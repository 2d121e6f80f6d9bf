/*
 * Builds a user search condition from a user type, a search term and a page size.
 */
namespace TalraLio.Core
{
    public interface IUserSearchConditionFactory
    {
        UserSearchCondition Create(int userType, string searchTerm, int pageSize);
    }
}
