/*
 * Creates author form fields whose user search uses a secretary data provider strategy built on
 * the current session. The search runs through a SearchDataProvider on the default task scheduler.
 * The resulting AuthorFieldViewModel gets the session's user service and the current user manager,
 * is labelled with the author-name resource, and starts visible.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Common.UI.UserSearch.ViewModel;
using TalraLio.Client.Forms;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Core;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using IServiceProvider = TalraLio.Client.API.IServiceProvider;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class SecretarySearchFactory : ISecretarySearchFactory
    {
        /// <summary>
        /// The same session feeds both the search strategy and the IUserService lookup in
        /// CreateSecretarySearchField.
        /// </summary>
        private readonly TalraLio.Client.API.ISession _session;
        private readonly ICurrentUserManager _currentUserManager;

        public SecretarySearchFactory(TalraLio.Client.API.ISession session, ICurrentUserManager currentUserManager)
        {
            _session = session;
            _currentUserManager = currentUserManager;
        }

        public IUserFormField CreateSecretarySearchField()
        {
            // Each call builds a new view model, data provider and strategy, so separate fields
            // share no search state. TaskScheduler.Default is the thread-pool scheduler.
            SecretarySearchViewModel searchViewModel =
                new SecretarySearchViewModel(new SearchDataProvider<UserSearchCondition>(TaskScheduler.Default,
                                                                                         new SecretaryDataProviderStrategy(
                                                                                             _session)));

            return new AuthorFieldViewModel(_session.GetService<IUserService>(),
                                                                            searchViewModel, _currentUserManager)
            {
                FieldName = Resources.AuthorName,
                Visible = true
            };
        }
    }
}
