/*
 * Declares a generic factory that creates an instance of any Behavior-derived type.
 */
using System.Windows.Interactivity;

namespace TalraLio.Module.Tasks.Behaviors
{
    public interface IBehaviorFactory
    {
        T Create<T>() where T : Behavior;
    }
}
