/*
 * Shared metadata and change callbacks for the threshold border's dependency properties. A change
 * to Threshold or Value recomputes ThresholdState and then raises the matching routed event on the
 * border. A ThresholdState change raises its own event. Property callbacks run synchronously, so a
 * ThresholdStateChanged caused by a change fires before that change's ThresholdChanged or
 * ValueChanged.
 */
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Represents an EventManager with callbacks for some dependency properties.
    /// </summary>
    public class ThresholdBorderEventManager
    {
        #region Callbacks

        public static void ThresholdChangedCallback(IThresholdBorder thresholdBorder, DependencyPropertyChangedEventArgs e)
        {
            // The state is recomputed before the event is raised, so handlers of ThresholdChanged
            // already see the new ThresholdState.
            thresholdBorder.UpdateThresholdState();
            OnThresholdChanged(new ThresholdChangedEventArgs(ThresholdBorder.ThresholdChangedEvent, (Level)e.NewValue), thresholdBorder);
        }

        public static void ValueChangedCallback(IThresholdBorder thresholdBorder, DependencyPropertyChangedEventArgs e)
        {
            thresholdBorder.UpdateThresholdState();
            OnValueChanged(new ValueChangedEventArgs(ThresholdBorder.ValueChangedEvent, (Level)e.NewValue), thresholdBorder);
        }

        public static void ThresholdStateChangedCallback(IThresholdBorder thresholdBorder, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when the recomputed state differs from the old one, so a Value
            // change that keeps the same state raises no ThresholdStateChanged.
            OnThresholdStateChanged(new ThresholdStateChangedEventArgs(ThresholdBorder.ThresholdStateChangedEvent, (ThresholdState)e.NewValue), thresholdBorder);
        }
        #endregion

        #region Event raisings

        private static void OnThresholdChanged(ThresholdChangedEventArgs e, IThresholdBorder thresholdBorder)
        {
            thresholdBorder.RaiseEvent(e);
        }

        private static void OnValueChanged(ValueChangedEventArgs e, IThresholdBorder thresholdBorder)
        {
            thresholdBorder.RaiseEvent(e);
        }

        private static void OnThresholdStateChanged(ThresholdStateChangedEventArgs e, IThresholdBorder thresholdBorder)
        {
            thresholdBorder.RaiseEvent(e);
        }
        #endregion

        #region Utility methods

        /// <summary>
        /// Gets the ThresholdState by taking into acount value and threshold dependency property values.
        /// </summary>
        /// <param name="value">The value dependency property value.</param>
        /// <param name="threshold">The threshold dependency property value.</param>
        /// <returns>Corresponding ThresholdState value.</returns>
        public static ThresholdState GetThresholdState(Level value, Level threshold)
        {
            // A three-way comparison in Level's ordering. For example, value 3 with threshold 5
            // gives Under, 5 with 5 gives Equal, and 7 with 5 gives Over.
            return value < threshold ? ThresholdState.Under :
                value == threshold ? ThresholdState.Equal : ThresholdState.Over;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each getter builds new metadata, which registration reads once. Threshold and Value both
        /// default to 0.
        /// </summary>
        public static PropertyMetadata ThresholdPropertyMetadata => new PropertyMetadata((Level) 0, (x, y) => ThresholdChangedCallback(x as IThresholdBorder, y));

        public static PropertyMetadata ValuePropertyMetadata => new PropertyMetadata((Level)0, (x, y) => ValueChangedCallback(x as IThresholdBorder, y));

        /// <summary>
        /// ThresholdState starts as Over and is recomputed only when Threshold or Value changes, so
        /// it stays Over while both keep their default of 0.
        /// </summary>
        public static PropertyMetadata ThresholdStatePropertyMetadata => new PropertyMetadata(ThresholdState.Over,(x,y) => ThresholdStateChangedCallback(x as IThresholdBorder, y));
        #endregion
    }
}
