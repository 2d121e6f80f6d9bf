using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TalraLio.Api.Files.Client.Infrastructure;
using TalraLio.Client.API.Comms;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Client.API.Synchronisation;
using TalraLio.Client.Common.Configuration;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Common.Factories;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace TalraLio.Client.API.Configuration
{
    public static partial class UnityConfiguration
    {
        /// <summary>
        /// The assemblies whose classes implement the client API's interfaces: the API itself, its
        /// local cache, its common helpers, its telemetry, the WCF service factory and the configuration.
        /// </summary>
        private static readonly string[] ImplementationAssemblies =
        {
            "TalraLio.Client.API", "TalraLio.Client.API.Data", "TalraLio.Client.API.Common", "TalraLio.Client.API.Telemetry",
            "TalraLio.Services.Factory", "TalraLio.Client.Common.Configuration"
        };

        /// <summary>Marker and model interfaces: nothing is resolved through them.</summary>
        private static readonly HashSet<string> SkippedInterfaces = new HashSet<string>
        {
            "IModel", "IModel`1", "ICommittable", "IModelWrapper", "IClientService", "IApiContract"
        };

        private static void RegisterTypes(IUnityContainer container)
        {
            RegisterByConvention(container);

            // Logging, mapping, configuration and threading the API's classes take.
            container.RegisterFactory<TalraLio.Client.Logging.ILogger>(c => TalraLio.Client.Logging.Logger.Log, new ContainerControlledLifetimeManager());
            container.RegisterFactory<TalraLio.Client.API.Logging.ILogger>(c => new TalraLio.Client.API.Logging.Logger(c.Resolve<TalraLio.Client.Logging.ILogger>()), new ContainerControlledLifetimeManager());
            container.RegisterFactory<AutoMapper.IMapper>(c => TalraLio.Client.API.Mapping.TypeMapper.Instance, new ContainerControlledLifetimeManager());
            container.RegisterFactory<IConfigEditor>(c => new ConfigEditor(), new ContainerControlledLifetimeManager());
            container.RegisterInstance(TaskScheduler.Default);
            container.RegisterInstance(System.Threading.Tasks.Task.Factory);
            // Each transactional update of the cache gets a fresh event dispatcher with its own event sets (its own
            // update id), as TransactionalUpdateFactory asks: a shared one let the notification queue's thread send
            // a change that another unit of work had queued but not yet saved (e.g. a task being created).
            container.RegisterType<Data.Events.EventDispatcher>(new TransientLifetimeManager());
            container.RegisterType<Data.Events.ModelEventSetProvider>(new TransientLifetimeManager());

            // The REST clients: one factory per API contract, the settings (base address, timeout,
            // REST or WCF task service) and the bearer token of the session.
            container.RegisterType<RestApiSettingsProvider>(new ContainerControlledLifetimeManager());
            container.RegisterFactory<IRestApiSettingsProvider>(c => c.Resolve<RestApiSettingsProvider>());
            container.RegisterFactory<IApiClientSettingsProvider>(c => c.Resolve<RestApiSettingsProvider>());
            container.RegisterType(typeof(IApiClientFactory<>), typeof(ApiClientFactory<>), new ContainerControlledLifetimeManager());
            container.RegisterFactory<IBasicApiClientFactory>(
                c => new BasicApiClientFactory(new Uri(c.Resolve<IConfigEditor>().GetAppSetting("ApiGatewayBaseAddress"))),
                new ContainerControlledLifetimeManager());
            container.RegisterType<AccessTokenProvider>(new ContainerControlledLifetimeManager());
            container.RegisterFactory<TalraLio.Rest.Client.Common.IAccessTokenProvider>(c => c.Resolve<AccessTokenProvider>());
            container.RegisterFactory<TalraLio.Client.API.Comms.IAccessTokenProvider>(c => c.Resolve<AccessTokenProvider>());
            container.RegisterType<IFileApiClientsFactory, FileApiClientsFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRestTaskServiceWrapper, Services.Wrappers.Rest.TaskServiceWrapper>(new ContainerControlledLifetimeManager());
            // The REST settings read the user's client settings (REST or WCF task service) through the session's
            // settings service, which the session's service factory makes (its worker has no public constructor).
            container.RegisterFactory<TalraLio.Client.API.Services.Interfaces.IUserSettingsService>(
                c => c.Resolve<TalraLio.Client.API.Services.Interfaces.IClientServiceFactory>()
                      .CreateService<TalraLio.Client.API.Services.Interfaces.IUserSettingsService>(c.Resolve<ISession>().SessionInfo));
            // The signed-in session's info (SessionInfo has no constructor the container can fill: the session makes it).
            container.RegisterFactory<TalraLio.Client.API.Comms.Session.ISessionInfo>(c => c.Resolve<ISession>().SessionInfo);

            try
            {
                RegisterWcfServices(container);
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is TypeInitializationException)
            {
                // A runtime without the whole of WCF (Mono has no WS-Trust) cannot load the WCF
                // service factory: the REST services and the local cache still work.
            }

            // Interfaces with more than one implementation: the one the API runs with.
            // The cache's root folder (the dictation and user settings helpers derive from it); the file processors read it.
            container.RegisterType<TalraLio.Client.API.Common.Utility.IPathHelper, TalraLio.Client.API.Common.Utility.FilePathHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<SessionCredentialsProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<TalraLio.Core.Credentials.ICredentialsProvider, SessionCredentialsProvider>();
            container.RegisterType<IClientCredentialsProvider, SessionCredentialsProvider>();
            container.RegisterType<ClientAPISettingsProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<TalraLio.Services.Factory.Interfaces.ISettingsProvider, ClientAPISettingsProvider>();
            container.RegisterType<TalraLio.Client.API.Telemetry.IClient, TalraLio.Client.API.Telemetry.ApplicationInsights.Client>(new ContainerControlledLifetimeManager());
            // The session's link to the sync service, by name: SignalR with the REST task service, WCF otherwise.
            container.RegisterType<TalraLio.Client.API.Comms.Session.ISyncServiceWrapper, TalraLio.Client.API.Comms.Session.SyncServiceWrapper>("SignalR", new ContainerControlledLifetimeManager());
            container.RegisterType<TalraLio.Client.API.Comms.Session.ISyncServiceWrapper, TalraLio.Client.API.Comms.Session.SessionServiceWrapper>("WCF", new ContainerControlledLifetimeManager());
            container.RegisterFactory<Func<string, TalraLio.Client.API.Comms.Session.ISyncServiceWrapper>>(
                c => new Func<string, TalraLio.Client.API.Comms.Session.ISyncServiceWrapper>(name => c.Resolve<TalraLio.Client.API.Comms.Session.ISyncServiceWrapper>(name)));
            // The sync processors wait for work on their own event, which resets as it lets them through (they never Reset).
            container.RegisterType<TalraLio.Client.API.Common.Wrappers.IWaitEvent, TalraLio.Client.API.Common.Events.AutoResetWaitEvent>(new TransientLifetimeManager());
            // A new hub client for each session start (SyncServiceManager takes a Func and "always starts fresh").
            container.RegisterType<TalraLio.Client.API.Comms.Session.SignalR.ISyncServiceClient, TalraLio.Client.API.Comms.Session.SignalR.SyncServiceClient>(new TransientLifetimeManager());
            container.RegisterType<TalraLio.Client.API.Comms.Session.SignalR.SyncServiceClient>(new TransientLifetimeManager());
            // The session's OpenID token provider turns access tokens into security tokens with the services' converter.
            container.RegisterType<TalraLio.Services.Common.ISecurityTokenConverter, TalraLio.Services.Common.SecurityTokenConverter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMessageValidator, MessageValidator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMessageProcessor, MessageProcessorAsync>(new ContainerControlledLifetimeManager());
            // Sync content goes through the composite filter (folder filter, then language filter).
            container.RegisterType<IContentFilter, TalraLio.Client.API.Synchronisation.Filters.ContentFilter>(new ContainerControlledLifetimeManager());
            // The housekeeping service's keepers, by name (Unity's IEnumerable takes the named ones), one instance each, as its
            // IEnumerable resolves them again at each pass (the deadline keeper stays not ready for a day); the file keeper is the IFileHouseKeeper.
            foreach (var keeper in new[] { typeof(HouseKeeping.DeadlineHouseKeeper), typeof(HouseKeeping.FileHouseKeeper), typeof(HouseKeeping.FormInstanceHouseKeeper), typeof(HouseKeeping.DataValuesHouseKeeper) })
                container.RegisterFactory<HouseKeeping.IHouseKeeping>(keeper.Name, c => (HouseKeeping.IHouseKeeping)c.Resolve(keeper), new ContainerControlledLifetimeManager());
        }

        /// <summary>The WCF services (hub, files...): one channel factory per service contract.</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterWcfServices(IUnityContainer container)
        {
            container.RegisterFactory<TalraLio.Services.Factory.Interfaces.IServiceResolver>(c => TalraLio.Services.Factory.ServiceResolver.Instance, new ContainerControlledLifetimeManager());
            // The session's security token (WS-Trust or OpenID), renewed by the token manager.
            container.RegisterType<SecurityTokenManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISecurityTokenManager, SecurityTokenManager>();
            container.RegisterType<TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider, SecurityTokenManager>();
            container.RegisterType<TalraLio.Client.API.Tokens.ISecurityTokenProviderFactory, TalraLio.Client.API.Tokens.SecurityTokenProviderFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(TalraLio.Services.Factory.Interfaces.IServiceFactory<>), typeof(TalraLio.Services.Factory.ServiceFactory<>), new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Maps each of the API's interfaces that exactly one class implements to that class, one
        /// instance per container (the API's services, workers' helpers, converters, providers and
        /// wrappers).
        /// </summary>
        private static void RegisterByConvention(IUnityContainer container)
        {
            var implementations = new Dictionary<Type, List<Type>>();

            foreach (var assembly in ImplementationAssemblies.Select(Assembly.Load))
            {
                foreach (var type in GetLoadableTypes(assembly))
                {
                    if (!type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition || type.IsNested ||
                        !HasLoadablePublicConstructor(type) ||
                        type.Namespace == null || type.Namespace.Contains(".Migrations") ||
                        type.Namespace.EndsWith(".Model") || type.Namespace.Contains(".Model.") || type.Namespace.EndsWith(".Models"))
                    {
                        continue;
                    }

                    foreach (var contract in type.GetInterfaces())
                    {
                        if (contract.Namespace == null || !contract.Namespace.StartsWith("TalraLio.") ||
                            SkippedInterfaces.Contains(contract.Name) || contract.ContainsGenericParameters)
                        {
                            continue;
                        }

                        if (!implementations.TryGetValue(contract, out var list))
                        {
                            implementations[contract] = list = new List<Type>();
                        }

                        list.Add(type);
                    }
                }
            }

            // One instance per class, whichever of its interfaces it is asked for (the session's
            // error handler, credentials and settings are each shared by several users).
            foreach (var type in implementations.Values.Where(list => list.Count == 1).Select(list => list[0]).Distinct())
            {
                container.RegisterType(type, new ContainerControlledLifetimeManager());
            }

            foreach (var pair in implementations.Where(p => p.Value.Count == 1))
            {
                container.RegisterType(pair.Key, pair.Value[0]);
            }
        }

        /// <summary>
        /// False for a class without a public constructor, and for one whose members name types this
        /// runtime does not have (e.g. the WS-Trust channel of the WCF token provider under Mono).
        /// </summary>
        private static bool HasLoadablePublicConstructor(Type type)
        {
            try
            {
                return type.GetConstructors().Length > 0;
            }
            catch (Exception exception) when (exception is TypeLoadException || exception is TypeInitializationException)
            {
                return false;
            }
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
