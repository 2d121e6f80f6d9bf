/*
 * Attaches a behavior to a WPF object by adding it to that object's Interaction behaviors
 * collection.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace TalraLio.Module.Tasks.Behaviors
{
	internal class BehaviorManager : IBehaviorManager
	{
		public void AttachBehavior(DependencyObject control, Behavior behavior)
		{
			Interaction.GetBehaviors(control).Add(behavior);
		}
	}
}
