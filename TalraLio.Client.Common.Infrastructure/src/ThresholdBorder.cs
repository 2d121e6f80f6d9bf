using System;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// A Border that compares Value with Threshold and publishes the result as the read-only
    /// ThresholdState. It raises a direct routed event each time one of the three changes.
    /// </summary>
    public class ThresholdBorder : Border, IThresholdBorder
    {
        #region Private variables
        /// <summary>
        /// Kept as a short alias for the owner type in the registrations below.
        /// </summary>
        private static readonly Type Type = typeof(ThresholdBorder);
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the ThresholdProperty Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ThresholdProperty =
            DependencyProperty.Register(nameof(Threshold), typeof(Level), Type, ThresholdBorderEventManager.ThresholdPropertyMetadata);

        /// <summary>
        /// Identifies the ValueProperty Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(Level), Type, ThresholdBorderEventManager.ValuePropertyMetadata);

        /// <summary>
        /// Identifies the ThresholdStatePropertyKey Dependency Property.
        /// </summary>
        public static readonly DependencyPropertyKey ThresholdStatePropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ThresholdState), typeof(ThresholdState), Type, ThresholdBorderEventManager.ThresholdStatePropertyMetadata);

        /// <summary>
        /// Identifies the ThresholdState Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ThresholdStateProperty = ThresholdStatePropertyKey.DependencyProperty;
        #endregion

        #region RoutedEvents
        /// <summary>
        /// ThresholdChangedEvent attached event reference.
        /// </summary>
        public static readonly RoutedEvent ThresholdChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ThresholdChangedEvent), RoutingStrategy.Direct, typeof(ThresholdChangedEventHandler), Type);

        /// <summary>
        /// ValueChangedEvent attached event reference.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
          nameof(ValueChangedEvent), RoutingStrategy.Direct, typeof(ValueChangedEventHandler), Type);

        /// <summary>
        /// ThresholdStateChangedEvent attached event reference.
        /// </summary>
        public static readonly RoutedEvent ThresholdStateChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ThresholdStateChangedEvent), RoutingStrategy.Direct, typeof(ThresholdStateChangedEventHandler), Type);
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the threshold value.
        /// </summary>
        /// <value>The threshold value.</value>
        public Level Threshold
        {
            get => (Level)GetValue(ThresholdProperty);
            set => SetValue(ThresholdProperty, value);
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public Level Value
        {
            get => (Level)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the threshold state.
        /// </summary>
        /// <value>The threshold state.</value>
        public ThresholdState ThresholdState
        {
            get => (ThresholdState)GetValue(ThresholdStateProperty);
            // The setter is protected because of the read-only key; outside code should call
            // UpdateThresholdState instead.
            protected set => SetValue(ThresholdStatePropertyKey, value);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the threshold changes.
        /// </summary>
        public event ThresholdChangedEventHandler ThresholdChanged
        {
            add => AddHandler(ThresholdChangedEvent, value);
            remove => RemoveHandler(ThresholdChangedEvent, value);
        }

        /// <summary>
        /// Occurs when [value changed].
        /// </summary>
        public event ValueChangedEventHandler ValueChanged
        {
            add =>  AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        /// <summary>
        /// Occurs when the ThresholdState changes.
        /// </summary>
        public event ThresholdStateChangedEventHandler ThresholdStateChanged
        {
            add => AddHandler(ThresholdStateChangedEvent, value);
            remove => RemoveHandler(ThresholdStateChangedEvent, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The state is worked out again from the current Value and Threshold. The state callback
        /// and its event fire only if the result differs from the old state.
        /// </summary>
        public void UpdateThresholdState()
        {
            ThresholdState = ThresholdBorderEventManager.GetThresholdState(Value, Threshold);
        }
        #endregion
    }

    #region Event Args

    /// <summary>
    /// DependencyPropertyChanged event args class for Threshold property.
    /// </summary>
    public class ThresholdChangedEventArgs : RoutedEventArgs
    {
        private readonly Level _value;

        public ThresholdChangedEventArgs(RoutedEvent id, Level value)
        {
            _value = value;
            RoutedEvent = id;
        }

        /// <summary>
        /// Gets the Threshold changed event arg value.
        /// </summary>
        public Level Value => _value;
    }

    /// <summary>
    /// DependencyPropertyChanged event args class for Value property.
    /// </summary>
    public class ValueChangedEventArgs: RoutedEventArgs
    {
        private readonly Level _value;

        public ValueChangedEventArgs(RoutedEvent id, Level value)
        {
            _value = value;
            RoutedEvent = id;
        }

        /// <summary>
        /// Gets the Value changed event arg value.
        /// </summary>
        public Level Value => _value;
    }

    /// <summary>
    /// DependencyPropertyChanged event args class for ThresholdState property.
    /// </summary>
    public class ThresholdStateChangedEventArgs:RoutedEventArgs
    {
        private readonly ThresholdState _value;

        public ThresholdStateChangedEventArgs(RoutedEvent id, ThresholdState value)
        {
            _value = value;
            RoutedEvent = id;
        }

        /// <summary>
        /// Gets the ThresholdState changed event arg value.
        /// </summary>
        public ThresholdState Value => _value;
    }
    #endregion
}
