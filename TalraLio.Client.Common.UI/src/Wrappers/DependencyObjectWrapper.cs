/*
 * Lets callers read and write dependency properties through IDependencyObject by forwarding
 * GetValue and SetValue to the wrapped DependencyObject, so they need not hold the WPF type.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

using System.Windows;

using TalraLio.Client.Common.UI.Interfaces;

namespace TalraLio.Client.Common.UI.Wrappers
{
    public class DependencyObjectWrapper : IDependencyObject
    {
        private readonly DependencyObject _instance;

        public DependencyObjectWrapper(DependencyObject instance)
        {
            _instance = instance;
        }

        public object GetValue(DependencyProperty dp)
        {
            return _instance.GetValue(dp);
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            _instance.SetValue(dp, value);
        }
    }
}
