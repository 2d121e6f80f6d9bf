/*
 * Selects all the text of a TextBox on double-click. It subscribes to MouseDoubleClick when
 * attached and unsubscribes when detached.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    [ExcludeFromCodeCoverage]
    public class DoubleClickSelectTextBehaviour : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseDoubleClick += AssociatedObjectMouseDoubleClick;

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDoubleClick -= AssociatedObjectMouseDoubleClick;
            
            base.OnDetaching();
        }

        /// <summary>
        /// SelectAll covers the whole text, wherever in the box the double-click landed, rather
        /// than just the word under the pointer.
        /// </summary>
        private void AssociatedObjectMouseDoubleClick(object sender, RoutedEventArgs routedEventArgs)
        {
            AssociatedObject.SelectAll();
        }
    }
}
