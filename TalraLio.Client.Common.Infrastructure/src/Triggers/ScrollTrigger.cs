/*
 * Finds every ScrollViewer from the element up through its visual parents, subscribes to each
 * one's ScrollChanged event, and passes each event's args to the trigger's actions. The
 * subscription list is rebuilt on Loaded and emptied on Unloaded and on detach, so the handlers
 * always match the element's current ancestors.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Triggers
{
    /// <summary>
    /// Fires its actions with the ScrollChangedEventArgs of every ScrollViewer among the element's
    /// visual ancestors, including the element itself if it is one.
    /// </summary>
    public class ScrollTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>
        /// Holds exactly the viewers subscribed to, so each can be unsubscribed and none is missed.
        /// </summary>
        private readonly List<ScrollViewer> _scrollViewers = new List<ScrollViewer>();

        protected override void OnAttached()
        {
            // Subscribes on Loaded because the visual parents are only in place once the element
            // is in the tree.
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            UnsubscribeScrollViewers();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            UnsubscribeScrollViewers();
        }

        private void UnsubscribeScrollViewers()
        {
            foreach (ScrollViewer sv in _scrollViewers)
            {
                sv.ScrollChanged -= OnScroll;
            }
            _scrollViewers.Clear();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Earlier subscriptions are dropped first, so a repeated Loaded event does not attach
            // a second handler to the same viewer.
            UnsubscribeScrollViewers();
            foreach (ScrollViewer sv in GetScrollViewers())
            {
                sv.ScrollChanged += OnScroll;
                _scrollViewers.Add(sv);
            }
        }

        private void OnScroll(object sender, ScrollChangedEventArgs e)
        {
            InvokeActions(e);
        }

        /// <summary>
        /// Yields viewers from the nearest to the outermost, and the subscription order in Loaded
        /// follows this.
        /// </summary>
        private IEnumerable<ScrollViewer> GetScrollViewers()
        {
            DependencyObject element = AssociatedObject;

            while (element != null)
            {
                if (element is ScrollViewer)
                {
                    yield return element as ScrollViewer;
                }
                // GetParent returns null at the root of the visual tree, which ends the walk.
                element = VisualTreeHelper.GetParent(element);
            }
        }
    }
}
