/*
 * Gives a panel's children descending ZIndex values, so earlier children draw above later ones.
 * The values are reassigned on every LayoutUpdated, so added or reordered children are covered.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class ReverseZIndexOfPanelChildrenBehaviour : Behavior<Panel>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.LayoutUpdated += AssociatedObject_LayoutUpdated;

        }

        protected void AssociatedObject_LayoutUpdated(object sender, EventArgs e)
        {
            // With three children, the first gets 3, the second 2 and the last 1.
            var zIndex = AssociatedObject.Children.Count;

            foreach (var child in AssociatedObject.Children)
            {
                ((FrameworkElement)child).SetValue(Panel.ZIndexProperty, zIndex);
                zIndex--;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.LayoutUpdated -= AssociatedObject_LayoutUpdated;
        }
    }
}
