/*
 * Holds the process-wide list of web view request interceptors, built once by reflection over the
 * TasksModule assembly. Initialize must run before Instance is read, because Instance returns the
 * private field unchecked and it is null until then. Initialize uses double-checked locking so
 * concurrent first calls create a single manager. Later calls return the existing manager and do
 * not use their container argument.
 */
using TalraLio.Shared.WebBrowserControl;
using Unity;
using System;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Interceptors
{
    public class InterceptorManager
    {
        private static readonly object LockObject = new object();

        private static InterceptorManager? PrivateInstance;

        public List<IWebViewRequestInterceptor> Interceptors { get; private set; } = null!;

        public static InterceptorManager Instance => PrivateInstance!;

        private InterceptorManager(IUnityContainer unityContainer)
        {
            LoadInterceptors(unityContainer);
        }

        public static InterceptorManager Initialize(IUnityContainer unityContainer)
        {
            if (PrivateInstance == null)
            {
                lock (LockObject)
                {
                    if (PrivateInstance == null)
                    {
                        PrivateInstance = new InterceptorManager(unityContainer);
                    }
                }
            }

            return Instance;
        }

        private void LoadInterceptors(IUnityContainer unityContainer)
        {
            this.Interceptors = new List<IWebViewRequestInterceptor>();

            var handlerTypes = typeof(TasksModule).Assembly.GetTypes();
            foreach (var handlerType in handlerTypes)
            {
                // Interfaces and abstract types are skipped. Each concrete implementer needs a
                // public constructor that takes an IUnityContainer, or Activator.CreateInstance
                // throws and loading stops.
                if (typeof(IWebViewRequestInterceptor).IsAssignableFrom(handlerType) && !handlerType.IsAbstract)
                {
                    Interceptors.Add((IWebViewRequestInterceptor)Activator.CreateInstance(handlerType, unityContainer));
                }
            }
        }
    }
}
