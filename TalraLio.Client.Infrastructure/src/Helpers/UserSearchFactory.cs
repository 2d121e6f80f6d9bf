/*
 * Builds the author-name form field used for user searches. Each call creates a new search view
 * model over the given data provider strategy. It wraps that model in a field view model that also
 * takes the session's user service and the current user manager.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.UI.UserSearch.ViewModel;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Core;
using System.Threading.Tasks;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class UserSearchFactory : IUserSearchFactory
    {
        private readonly ISession _session;
        private readonly ICurrentUserManager _currentUserManager;

        public UserSearchFactory(ISession session, ICurrentUserManager currentUserManager)
        {
            _session = session;            
            _currentUserManager = currentUserManager;
        }

        public IUserFormField CreateUserSearchField(UserDataProviderStrategyBase<UserSearchCondition> userDataProviderStrategy)
        {
            // The search data provider gets TaskScheduler.Default and the caller's strategy, so
            // each field has its own provider.
            var authorSearchViewModel = new AuthorSearchViewModel(new SearchDataProvider<UserSearchCondition>(TaskScheduler.Default, userDataProviderStrategy));

            return new AuthorFieldViewModel(_session.GetService<IUserService>(), authorSearchViewModel, _currentUserManager)
            {
                FieldName = Resources.AuthorName,
                Visible = true
            };
        }
    }
}
