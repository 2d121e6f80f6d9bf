/*
 * Registers the search types with the Unity container, so Initialise must run before
 * ISearchViewModel or IUserSearchView is resolved. ISearchViewModel resolves to one
 * AuthorSearchViewModel per container. Each IUserSearchView resolve makes a new UserSearchView,
 * whose data context comes from the injection member the factory builds.
 */
using TalraLio.Client.Common.Infrastructure.Factories;
using Unity;
using Unity.Lifetime;

using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Common.UI.UserSearch.View;
using TalraLio.Client.Common.UI.UserSearch.ViewModel;

namespace TalraLio.Client.Common.UI.UserSearch
{

    public class UserSearch : IUserSearch
    {
        private readonly IUnityContainer _unityContainer;

        private readonly IInjectionMemberFactory _injectionMemberFactory;

       
		public UserSearch(IUnityContainer unityContainer,
						  IInjectionMemberFactory injectionMemberProvider)
        {
            _unityContainer = unityContainer;
		    _injectionMemberFactory = injectionMemberProvider;
        }
        public void Initialise()
        {
            _unityContainer.RegisterType<ISearchViewModel, AuthorSearchViewModel>(new ContainerControlledLifetimeManager());

			var DataContext = _injectionMemberFactory.CreateForDataContext(typeof(AuthorSearchViewModel));
			_unityContainer.RegisterType<IUserSearchView, UserSearchView>(new TransientLifetimeManager(), DataContext);
		}
    }
}
