/*
 * Mirrors GetValue and SetValue so dependency properties can be read and written through an
 * interface.
 */
using System.Windows;

namespace TalraLio.Client.Common.UI.Interfaces
{
    public interface IDependencyObject
    {
        object GetValue(DependencyProperty dp);
        
        void SetValue(DependencyProperty dp, object value);
    }
}
