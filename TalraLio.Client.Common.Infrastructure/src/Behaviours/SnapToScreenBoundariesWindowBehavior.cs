/*
 * Keeps a window inside SystemParameters.WorkArea, the primary screen's area without the taskbar,
 * by moving it back in after each size change. It only acts while IsEnabled is true and after the
 * first ContentRendered, so the initial sizing is left alone. Only the position is changed, never
 * the size.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interactivity;

    [ExcludeFromCodeCoverage]
    public class SnapToScreenBoundariesWindowBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(SnapToScreenBoundariesWindowBehavior), new PropertyMetadata(false));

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
                // Right overflow is checked before left. For example, with WorkArea.Right 1920,
                // Left 1700 and new width 400, 2100 > 1920, so Left becomes 1920 - 400 = 1520.
                if (window.Left + e.NewSize.Width > SystemParameters.WorkArea.Right)
                {
                    // window is trying to go off the right of the screen, so pull it in until it fits.
                    window.Left = SystemParameters.WorkArea.Right - e.NewSize.Width;
                }
                else if (window.Left < SystemParameters.WorkArea.Left)
                {
                    // window is trying to go off the left of the screen.
                    window.Left = SystemParameters.WorkArea.Left;
                }

                // Vertical placement follows the same rule, using Bottom first and then Top.
                if (window.Top + e.NewSize.Height > SystemParameters.WorkArea.Bottom)
                {
                    // window is trying to go off the bottom of the screen
                    window.Top = SystemParameters.WorkArea.Bottom - e.NewSize.Height;
                }
                else if (window.Top < SystemParameters.WorkArea.Top)
                {
                    // The window sits above the top of the work area, so move it down to the top
                    // edge.
                    window.Top = SystemParameters.WorkArea.Top;
                }
            }
        }
    }
}
