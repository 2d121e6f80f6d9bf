/*
 * Raises ValueChanged whenever a property of another DependencyObject changes. It does this by
 * binding its own Value dependency property one way to that property path and reacting in Value's
 * change callback. PropertySource reads the source back through a WeakReference and returns null
 * once the source is gone. Dispose clears the binding, after which source changes no longer reach
 * Value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{

    [ExcludeFromCodeCoverage]
    public sealed class PropertyChangeNotifier : DependencyObject, IDisposable
    {
        private WeakReference _propertySource;

        public PropertyChangeNotifier(DependencyObject propertySource, string path)
            : this(propertySource, new PropertyPath(path))
        {
        }

        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property) 
            : this(propertySource, new PropertyPath(property))
        {
        }

        /// <summary>
        /// Both arguments are required. The binding is set last, so its first evaluation moves
        /// Value from null to the current source value while ValueChanged has no subscribers yet,
        /// and nothing is reported for it.
        /// </summary>
        public PropertyChangeNotifier(DependencyObject propertySource, PropertyPath property)
        {
            if (propertySource == null)
            {
                throw new ArgumentNullException("propertySource");
            }

            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            this._propertySource = new WeakReference(propertySource);

            var binding = new Binding();
            binding.Path = property;
            // One way only: source changes flow into Value, and setting Value does not write back
            // to the source.
            binding.Mode = BindingMode.OneWay;
            binding.Source = propertySource;

            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        public DependencyObject PropertySource
        {
            get
            {
                // Any exception while reading the weak reference yields null instead of
                // propagating.
                try
                {
                    // If the object is collected between the IsAlive check and the Target read,
                    // Target is null and the result is still null.
                    return this._propertySource.IsAlive ? this._propertySource.Target as DependencyObject : null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Called by WPF when Value's effective value changes. The event args carry no old or new
        /// value, so handlers read Value themselves.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var notifier = (PropertyChangeNotifier) d;
            notifier.ValueChanged?.Invoke(notifier, EventArgs.Empty);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(object),
                typeof(PropertyChangeNotifier),
                new FrameworkPropertyMetadata((object)null,
                    OnPropertyChanged));

        [Description("Returns / sets the value of the property")]
        [Category("Behavior")]
        [Bindable(true)]
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Clearing the binding returns Value to its default null, which can raise ValueChanged one
        /// last time if Value was non-null.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.ClearBinding(this, ValueProperty);
        }
    }
}
