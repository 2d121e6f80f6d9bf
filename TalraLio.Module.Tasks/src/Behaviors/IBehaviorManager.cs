/*
 * Declares attaching a given Behavior instance to a dependency object.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace TalraLio.Module.Tasks.Behaviors
{
    public interface IBehaviorManager
    {
        void AttachBehavior(DependencyObject control, Behavior behavior);
    }
}
