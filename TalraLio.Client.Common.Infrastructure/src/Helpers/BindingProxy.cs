/*
 * A Freezable that holds a single bindable Data dependency property, default null, which XAML can
 * bind into and read back.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory so WPF can create new instances when it clones or
        /// freezes the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new BindingProxy();

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object),
                typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }
    }
}
