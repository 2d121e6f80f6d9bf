/*
 * WPF validation rule that rejects empty values only after its Checker reports validation
 * requested and only for the listed operations; in every other case the value passes.
 */
using TalraLio.Client.Forms.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace TalraLio.Client.Forms.Validation
{
  public class DeadlineOperationValidationRule : ValidationRule
  {
    public List<DeadlineOperation> Operations { get; } = new List<DeadlineOperation>();
    public DeadlineOperationChecker Checker { get; set; }
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      if (Checker != null && Checker.ValidationRequested && Operations.Contains(Checker.CurrentOperation))
      {
        // Depending on the binding's validation step WPF may pass a BindingExpression; its path is
        // then looked up as one property name on the data item and read by reflection.
        value = GetBoundValue(value);
        
        // An empty string fails as mandatory and null fails as unselected; any other value passes.
        if (value is string && string.IsNullOrEmpty((string)value))
        {
          return new ValidationResult(false, "This field is mandatory");
        } else if (value == null)
        {
          return new ValidationResult(false, "An item must be selected");
        }
      }

      return ValidationResult.ValidResult;
    }

    [ExcludeFromCodeCoverage]
    private object GetBoundValue(object value)
    {
      if (value is BindingExpression expression)
      {
        var dataItem = expression.DataItem;
        var propname = expression.ParentBinding.Path.Path;
        return dataItem.GetType().GetProperty(propname).GetValue(dataItem, null);
      }
      return value;
    }
  }
}
