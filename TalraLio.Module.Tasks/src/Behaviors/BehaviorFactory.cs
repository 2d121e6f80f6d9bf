/*
 * Creates window behaviors by resolving the requested behavior type from the Unity container, so
 * their constructor dependencies are injected.
 */
using System.Windows.Interactivity;
using Unity;

namespace TalraLio.Module.Tasks.Behaviors
{
	internal class BehaviorFactory : IBehaviorFactory
	{
		private readonly IUnityContainer _container;

		public BehaviorFactory(IUnityContainer container)
		{
			_container = container;
		}

		public T Create<T>() where T : Behavior
		{
			return _container.Resolve<T>();
		}
	}
}
