/*
 * Exposes a property change's new value, old value and property through
 * IDependencyPropertyChangedEventArgs. The WPF args are a struct, so the wrapper holds its own
 * copy taken at construction.
 */
using System.Windows;
using TalraLio.Client.Common.UI.Interfaces;

namespace TalraLio.Client.Common.UI.Wrappers
{
    public class DependencyPropertyChangedEventArgsWrapper : IDependencyPropertyChangedEventArgs
    {
        private DependencyPropertyChangedEventArgs _instance;

        public DependencyPropertyChangedEventArgsWrapper(DependencyPropertyChangedEventArgs instance)
        {
            _instance = instance;
        }

        public object NewValue
        {
            get { return _instance.NewValue; }
        }

        public object OldValue
        {
            get { return _instance.OldValue; }
        }

        public DependencyProperty Property
        {
            get { return _instance.Property; }
        }


    }
}
