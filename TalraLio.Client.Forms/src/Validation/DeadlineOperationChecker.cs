/*
 * Bindable holder for the current deadline operation and a validation-requested flag, read by
 * DeadlineOperationValidationRule; as a DependencyObject its properties can be targets of XAML
 * bindings, which a ValidationRule itself is not.
 */
using TalraLio.Client.Forms.Model;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Forms.Validation
{
  [ExcludeFromCodeCoverage]
  public class DeadlineOperationChecker : DependencyObject
  {
    public DeadlineOperation CurrentOperation
    {
      get { return (DeadlineOperation)GetValue(CurrentOperationProperty); }
      set { SetValue(CurrentOperationProperty, value); }
    }

    /// <summary>
    /// Defaults are None and false, so a checker with no bindings never triggers validation.
    /// </summary>
    public static readonly DependencyProperty CurrentOperationProperty =
        DependencyProperty.Register("CurrentOperation", typeof(DeadlineOperation), typeof(DeadlineOperationChecker), new PropertyMetadata(DeadlineOperation.None));

    public bool ValidationRequested
    {
      get { return (bool)GetValue(ValidationRequestedProperty); }
      set { SetValue(ValidationRequestedProperty, value); }
    }

    public static readonly DependencyProperty ValidationRequestedProperty =
        DependencyProperty.Register("ValidationRequested", typeof(bool), typeof(DeadlineOperationChecker), new PropertyMetadata(false));
  }

}
