/*
 * Exposes a changed property and its old and new values through an interface.
 */
using System.Windows;

namespace TalraLio.Client.Common.UI.Interfaces
{
    public interface IDependencyPropertyChangedEventArgs
    {
        object NewValue { get; }
        object OldValue { get; }
        DependencyProperty Property { get; }
    }
}
