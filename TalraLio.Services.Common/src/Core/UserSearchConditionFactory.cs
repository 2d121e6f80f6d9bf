namespace TalraLio.Core
{
    using System;

    /// <summary>
    /// Provides the <see cref="UserSearchCondition"/> for the specific user type and search term.
    /// </summary>
    public class UserSearchConditionFactory : IUserSearchConditionFactory
    {
        /// <summary>
        /// Creates the search condition.
        /// </summary>
        /// <param name="userType">The user type.</param>
        /// <param name="searchTerm">The term to search for.</param>
        /// <param name="pageSize">The page size.</param>
        /// <returns>The created user search condition.</returns>
        public UserSearchCondition Create(int userType, string searchTerm, int pageSize)
        {
            // A null term is rejected here, but an empty term passes through unchanged, as do any
            // page size and user type.
            if (searchTerm == null)
            {
                throw new ArgumentNullException(nameof(searchTerm));
            }

            return new UserSearchCondition
            {
                PageSize = pageSize,
                UserType = userType,
                SearchTerm = searchTerm
            };
        }
    }
}
