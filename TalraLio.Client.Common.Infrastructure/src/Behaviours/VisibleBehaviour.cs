/*
 * Declares an attached bool IsShowing, true by default, with no change callback. It only stores a
 * value on elements for bindings, styles or triggers to read.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    [ExcludeFromCodeCoverage]
    public class VisibleBehaviour
    {
        public static readonly DependencyProperty IsShowingProperty =
            DependencyProperty.RegisterAttached("IsShowing", typeof(bool), typeof(VisibleBehaviour), new PropertyMetadata(true));

        public static bool GetIsShowing(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsShowingProperty);
        }

        public static void SetIsShowing(DependencyObject obj, bool value)
        {
            obj.SetValue(IsShowingProperty, value);
        }
    }
}
