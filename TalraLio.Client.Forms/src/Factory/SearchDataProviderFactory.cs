/*
 * Creates search data providers for author, secretary, user form template and data value searches.
 * Each one pairs TaskScheduler.Default, the thread pool scheduler, with a strategy built on the
 * shared session. Every call returns a new provider and strategy; nothing is cached.
 */
namespace TalraLio.Client.Forms.Factory
{
    using System.Diagnostics.CodeAnalysis;
    using API;
    using Client.Common.Infrastructure.Forms;
    using Client.Forms.DataProviders;
    using Core;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Creates SearchDataProviders that use the injected strategy.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SearchDataProviderFactory : ISearchDataProviderFactory
    {
        private readonly ISession _session;

        public SearchDataProviderFactory(ISession session)
        {
            _session = session;
        }

        public ISearchDataProvider<UserSearchCondition> CreateAuthorProvider()
        {
            return new SearchDataProvider<UserSearchCondition>(TaskScheduler.Default, new AuthorDataProviderStrategy(_session));
        }

        public ISearchDataProvider<UserSearchCondition> CreateSecretaryProvider()
        {
            return new SearchDataProvider<UserSearchCondition>(TaskScheduler.Default, new SecretaryDataProviderStrategy(_session));
        }

        public ISearchDataProvider<UserSearchCondition> CreateUserFormTemplatesProvider()
        {
            return new SearchDataProvider<UserSearchCondition>(TaskScheduler.Default, new UserFormTemplatesDataProviderStrategy(_session));
        }

        /// <summary>
        /// The source id is fixed into the strategy, so a provider searches only that data source;
        /// a different source needs a new provider.
        /// </summary>
        public ISearchDataProvider<SearchCondition> CreateDataValueProvider(Guid sourceId)
        {
            return new SearchDataProvider<SearchCondition>(TaskScheduler.Default, new DataValueDataProviderStrategy(_session, sourceId));
        }
    }
}
