/*
 * Unity registration helpers. One pair maps a type only when it has no default registration yet.
 * The RegisterView overloads have the container resolve TViewModel and inject it into the view's
 * DataContext, either on a concrete TView registration carrying a lifetime plus a plain interface
 * mapping, or on a named interface mapping that carries the injection itself.
 */
using Unity; using Unity.Lifetime; using Unity.Injection;
using System;
using TalraLio.Client.Common.Infrastructure.Factories;

namespace TalraLio.Client.Common.Infrastructure.Unity
{
    public static class UnityExtensions
    {
        /// <summary>
        /// If the System.Type (not a registered type) TFrom has not been registered, register
        /// it with the type 'isSingleton' determining the lifetime manager (true => singleton
        /// lifetime)
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <param name="unityContainer"></param>
        /// <param name="isSingleton"></param>
        /// <typeparam name="TTo"></typeparam>
        public static void RegisterTypeIfMissing<TFrom, TTo>(this IUnityContainer unityContainer, bool isSingleton)
        {
            var fromType = typeof(TFrom);
            // IsRegistered looks at the unnamed registration only; an existing mapping is left
            // untouched, so the first caller's target type and lifetime win.
            if (!unityContainer.IsRegistered(fromType))
            {
                var toType = typeof(TTo);
                if (isSingleton)
                {
                    unityContainer.RegisterType(fromType, toType, new ContainerControlledLifetimeManager());
                }
                else
                {
                    unityContainer.RegisterType(fromType, toType, new TransientLifetimeManager());
                }
            }
        }

        /// <summary>
        /// Runtime-type version of the generic overload: null types throw, and the non-singleton
        /// branch uses the container's default lifetime instead of naming a transient manager.
        /// </summary>
        public static void RegisterTypeIfMissing(this IUnityContainer unityContainer, Type fromType, Type toType, bool registerAsSingleton)
        {
            if (fromType == null)
            {
                throw new ArgumentNullException(nameof(fromType));
            }

            if (toType == null)
            {
                throw new ArgumentNullException(nameof(toType));
            }

            if (!unityContainer.IsRegistered(fromType))
            {
                if (registerAsSingleton)
                {
                    unityContainer.RegisterType(fromType, toType, new ContainerControlledLifetimeManager());
                }
                else
                {
                    unityContainer.RegisterType(fromType, toType);
                }
            }
        }

        public static IUnityContainer RegisterView<TInterface, TView, TViewModel>(this IUnityContainer unityContainer, LifetimeManager lifetimeManager, IInjectionMemberFactory injectionMemberFactory) where TView : class, TInterface
        {
            // The factory decides what injection member is built for the view model type.
            var injectionMember = injectionMemberFactory.CreateForDataContext(typeof(TViewModel));
            // The concrete view holds the lifetime and the injection (regions resolve it by its own
            // type); the interface maps to it.
            unityContainer.RegisterType<TView>((ITypeLifetimeManager)lifetimeManager, injectionMember);
            // This mapping has no lifetime of its own, so resolving TInterface builds TView
            // through the registration above and follows its lifetime. The lifetime manager must
            // implement ITypeLifetimeManager or the cast throws.
            return unityContainer.RegisterType<TInterface, TView>();
        }

        public static IUnityContainer RegisterView<TInterface, TView, TViewModel>(this IUnityContainer unityContainer, LifetimeManager lifetimeManager) where TView : class, TInterface
        {
            // The DataContext property is set to whatever the container resolves for TViewModel,
            // so the view model's own registration decides whether it is shared.
            InjectionProperty injectionMember = new InjectionProperty("DataContext", new ResolvedParameter(typeof(TViewModel)));
            unityContainer.RegisterType<TView>((ITypeLifetimeManager)lifetimeManager, injectionMember);
            return unityContainer.RegisterType<TInterface, TView>();
        }

        public static IUnityContainer RegisterView<TInterface, TView, TViewModel>(this IUnityContainer unityContainer, IInjectionMemberFactory injectionMemberFactory) where TView : class, TInterface
        {
            var injectionMember = injectionMemberFactory.CreateForDataContext(typeof(TViewModel));
            // Registered under the view's full type name with the default lifetime; resolving
            // TInterface without that name does not reach this registration.
            return unityContainer.RegisterType<TInterface, TView>(typeof(TView).FullName, injectionMember);
        }

        public static IUnityContainer RegisterView<TInterface, TView, TViewModel>(this IUnityContainer unityContainer, string name, LifetimeManager lifetimeManager) where TView : class, TInterface
        {
            InjectionProperty injectionMember = new InjectionProperty("DataContext", new ResolvedParameter(typeof(TViewModel)));
            // Only a resolve of TInterface under this name gets this view, with the given
            // lifetime.
            return unityContainer.RegisterType<TInterface, TView>(name, (ITypeLifetimeManager)lifetimeManager, injectionMember);
        }
    }
}
