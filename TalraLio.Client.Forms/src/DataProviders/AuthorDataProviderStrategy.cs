/*
 * User lookup strategy that lists authors and always leaves disabled users out of the results.
 */
namespace TalraLio.Client.Forms.DataProviders
{
    using TalraLio.Client.API;
    using TalraLio.Client.API.Model;
    using TalraLio.Core;
    using TalraLio.NetCommon;
    using System.Collections.Generic;

    public class AuthorDataProviderStrategy : UserDataProviderStrategy
    {
        public AuthorDataProviderStrategy(ISession session) : base(session)
        {
        }

        protected override IEnumerable<User> GetUsers(UserSearchCondition searchCondition, object filterValue)
        {
            // This sets the flag on the caller's condition object, so the change stays on that
            // object after the call.
            searchCondition.ExcludeDisabledUsers = true;
            var count = 0;
            // A filter value that is not a TaskType becomes null. The total count reported by the
            // service is thrown away.
            return this.UserService.GetAuthors(searchCondition, filterValue as TaskType?, out count);
        }
    }
}
