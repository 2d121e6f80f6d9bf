/*
 * A Prism module that wires up the status bar. Its constructor creates one protocol provider and
 * subscribes to LoginEvent. Each login copies the identity provider's protocol into that shared
 * object. Initialize registers the view model, the view and that same provider instance in Unity,
 * then attaches the view to the menu region. As a result, any view model that resolves
 * IIdentityProtocolProvider reads the protocol from the latest login.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Module.StatusBar.View;
using TalraLio.Client.Module.StatusBar.ViewModel;

using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Unity; using Unity.Lifetime;

namespace TalraLio.Client.Module.StatusBar;

[Module(ModuleName = "StatusBarModule")]
public class StatusBarModule : IModule
{
    private readonly IUnityContainer _container;
    private readonly IInjectionMemberFactory _injectionMemberFactory;
    private readonly IRegionManager _regionManager;
    private readonly IdentityProtcolProvider _identityProtocolProvider;

    public StatusBarModule(
        IUnityContainer container,
        IEventAggregator eventAggregator,
        IInjectionMemberFactory injectionMemberFactory,
        IRegionManager regionManager)
    {
        _container = container;
        _regionManager = regionManager;
        _injectionMemberFactory = injectionMemberFactory;
        _identityProtocolProvider = new IdentityProtcolProvider();
        // Passing true keeps a strong reference to the handler, so the subscription lasts as long
        // as the module and is not garbage-collected.
        eventAggregator.GetEvent<LoginEvent>().Subscribe(OnLogin, true);
    }

    public void Initialize()
    {
        // Transient lifetime means each resolve builds a new StatusBarViewModel with its own
        // session event handlers.
        _container.RegisterType<IStatusBarViewModel, StatusBarViewModel>(new TransientLifetimeManager());
        _container.RegisterView<IStatusBarView, StatusBarView, IStatusBarViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
        // Registering this instance, rather than a type, means view models see later protocol
        // changes made by OnLogin.
        _container.RegisterInstance<IIdentityProtocolProvider>(_identityProtocolProvider);
        RegisterViews();
    }

    private void RegisterViews()
    {
        // The region creates StatusBarView whenever MenuRegion is shown, so the Unity
        // registrations above must already exist.
        _regionManager.RegisterViewWithRegion(RegionNames.MenuRegion, typeof(StatusBarView));
    }

    private void OnLogin(Core.IdentityProviders.IdentityProvider identityProvider)
    {
        _identityProtocolProvider.Protocol = identityProvider.Protocol;
    }
}
