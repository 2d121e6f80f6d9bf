/*
 * Creates a user search form field fed by the given provider strategy over user search conditions.
 */
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Infrastructure.Helpers
{
    using TalraLio.Core;

    public interface IUserSearchFactory
    {
        IUserFormField CreateUserSearchField(UserDataProviderStrategyBase<UserSearchCondition> userDataProviderStrategy);
    }
}
