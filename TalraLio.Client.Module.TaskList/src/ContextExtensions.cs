using Unity; using Unity.Lifetime; using Unity.Injection;

namespace TalraLio.Client.Module.TaskList
{
    /// <summary>
    /// Lazy wrapper for the Unity <see cref="IUnityContainer"/>.
    /// </summary>
    internal static class ContextExtensions
    {
        /// <summary>
        /// Registers the type for deferred initialisation
        /// </summary>
        /// <typeparam name="T">The type to register</typeparam>
        /// <param name="container">Unity container</param>
        /// <param name="lifetimeManager">Specifies the lifetime of the registered type or object.</param>
        public static void RegisterDeferred<T>(this IUnityContainer container, LifetimeManager lifetimeManager)
        {
            // The Lazy wrapper delays Resolve<T> until Value is first read. The lifetime manager
            // controls the Lazy itself, so a shared Lazy resolves T once and keeps that instance,
            // while a transient Lazy resolves again for each new wrapper.
            container.RegisterType<System.Lazy<T>>((ITypeLifetimeManager)lifetimeManager, new InjectionFactory(x => new System.Lazy<T>(() => x.Resolve<T>())));
        }
    }
}
