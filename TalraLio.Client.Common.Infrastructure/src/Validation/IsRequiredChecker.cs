using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Validation
{
    /// <summary>
    /// This class is intended to mitigate problems of required fields not
    /// being valid when PTT is invoked, especially the case where an entry
    /// has PTT invoked while it is not a valid field (and entered nothing)
    /// and the window is no longer focussed because the mouse pointer is
    /// no longer over it.  Use in conjunction with RequiredFieldValidationRule.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IsRequiredChecker : DependencyObject
    {
        /// <summary>
        /// Both flags default to false, so the rule passes until IsRequired and ValidationRequested
        /// are both true.
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register("IsRequired", typeof(bool), typeof(IsRequiredChecker), new PropertyMetadata(false));

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        /// <summary>
        /// Keeps an empty required field from failing until this is set, so fields nobody has
        /// touched show no error.
        /// </summary>
        public static readonly DependencyProperty ValidationRequestedProperty =
            DependencyProperty.Register("ValidationRequested", typeof(bool), typeof(IsRequiredChecker), new PropertyMetadata(false));

        public bool ValidationRequested
        {
            get { return (bool)GetValue(ValidationRequestedProperty); }
            set { SetValue(ValidationRequestedProperty, value); }
        }
    }
}
