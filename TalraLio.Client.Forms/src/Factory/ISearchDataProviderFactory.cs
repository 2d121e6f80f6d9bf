using System;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Core;

namespace TalraLio.Client.Forms
{
    /// <summary>
    /// Creates the search providers behind the author, secretary, user form template and data value
    /// search fields (implemented by Factory.SearchDataProviderFactory).
    /// </summary>
    public interface ISearchDataProviderFactory
    {
        ISearchDataProvider<UserSearchCondition> CreateAuthorProvider();

        ISearchDataProvider<UserSearchCondition> CreateSecretaryProvider();

        ISearchDataProvider<UserSearchCondition> CreateUserFormTemplatesProvider();

        ISearchDataProvider<SearchCondition> CreateDataValueProvider(Guid sourceId);
    }
}
