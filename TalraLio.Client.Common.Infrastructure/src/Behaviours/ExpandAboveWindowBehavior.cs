/*
 * Keeps a window's bottom edge fixed when its height changes, so the window grows and shrinks
 * upward. It does this by moving Top by the height difference on each SizeChanged. The adjustment
 * only runs while IsEnabled is true and after the first ContentRendered, so the initial layout
 * sizing does not move the window.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interactivity;

    [ExcludeFromCodeCoverage]
    public class ExpandAboveWindowBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(ExpandAboveWindowBehavior), new PropertyMetadata(false));

        private bool _isContentRendered;

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
            AssociatedObject.ContentRendered += AssociatedObject_ContentRendered;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            AssociatedObject.ContentRendered -= AssociatedObject_ContentRendered;
        }

        private void AssociatedObject_ContentRendered(object sender, System.EventArgs e)
        {
            _isContentRendered = true;
        }

        private void AssociatedObject_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsEnabled && _isContentRendered)
            {
                var window = sender as Window;
                // This is skipped when Top is 0 or the previous height was 0. For example, with
                // Top 500 and the height going from 200 to 300, Top = 500 + 200 - 300 = 400, so
                // the bottom stays at 700.
                if (e.HeightChanged && window.Top != 0)
                {
                    if (e.PreviousSize.Height != 0)
                    {
                        window.Top = window.Top + e.PreviousSize.Height - e.NewSize.Height;
                    }
                }
            }
        }
    }
}
