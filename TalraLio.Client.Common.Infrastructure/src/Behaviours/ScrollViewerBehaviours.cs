/*
 * Provides an attached AlwaysScrollToEnd flag that keeps a ScrollViewer at the bottom as its
 * content grows. Setting the flag to true scrolls to the end at once and subscribes one shared
 * static handler to ScrollChanged. Setting it to false removes that handler. The handler scrolls
 * to the bottom only when the extent height changes, so a plain user scroll does not pull the view
 * back down.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    [ExcludeFromCodeCoverage]
    public class ScrollViewerBehaviours
    {
        #region Static Fields

        /// <summary>
        /// Defaults to false, so the change callback runs only when a value is set and does all the
        /// event wiring.
        /// </summary>
        public static readonly DependencyProperty AlwaysScrollToEndProperty =
                   DependencyProperty.RegisterAttached(
                       "AlwaysScrollToEnd",
                       typeof(bool),
                       typeof(ScrollViewerBehaviours),
                       new PropertyMetadata(false, AlwaysScrollToEndChanged));

        #endregion


        #region Methods

        private static void AlwaysScrollToEndChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var scroll = sender as ScrollViewer;

            // The property works only on a ScrollViewer; any other target fails when the value
            // changes.
            if (scroll == null)
            {
                throw new InvalidOperationException("The attached AlwaysScrollToEnd property can only be applied to ScrollViewer instances.");
            }

            if (e.NewValue != null && (bool)e.NewValue)
            {
                // The view jumps to the end at once, before any content change, so content already
                // present is shown from the bottom.
                scroll.ScrollToEnd();
                scroll.ScrollChanged += ScrollChanged;
            }
            else
            {
                // Removing a handler that was never added has no effect on a .NET event, so
                // clearing an unset flag is harmless.
                scroll.ScrollChanged -= ScrollChanged;
            }
        }

        public static bool GetAlwaysScrollToEnd(ScrollViewer scroll)
        {
            if (scroll == null)
            {
                throw new ArgumentNullException(nameof(scroll));
            }

            return (bool)scroll.GetValue(AlwaysScrollToEndProperty);
        }

        public static void SetAlwaysScrollToEnd(ScrollViewer scroll, bool alwaysScrollToEnd)
        {
            if (scroll == null)
            {
                throw new ArgumentNullException(nameof(scroll));
            }

            scroll.SetValue(AlwaysScrollToEndProperty, alwaysScrollToEnd);
        }

        private static void ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scroll = sender as ScrollViewer;

            if (scroll == null)
            {
                throw new InvalidOperationException("The attached AlwaysScrollToEnd property can only be applied to ScrollViewer instances.");
            }

            // A scroll by the user changes the offset but not the extent, so only added or removed
            // content moves the view.
            if (e.ExtentHeightChange != 0)
            {
                // Passing the full extent height, which is past the last reachable offset, leaves
                // the view at the bottom.
                scroll.ScrollToVerticalOffset(scroll.ExtentHeight);
            }
        }


        #endregion
    }
}
