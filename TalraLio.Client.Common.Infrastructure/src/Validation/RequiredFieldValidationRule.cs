/*
 * A validation rule that fails with a mandatory-field message only when its checker is set with
 * IsRequired and ValidationRequested both true and the value is null or an empty string; every
 * other case is valid.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Validation
{
    public class RequiredFieldValidationRule : ValidationRule
    {
        public IsRequiredChecker Checker { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (Checker != null && Checker.IsRequired && Checker.ValidationRequested)
            {
                // For validation steps after the source update, WPF passes a BindingExpression, so
                // the source property's current value is read instead.
                value = GetBoundValue(value);
                if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
                {
                    return new ValidationResult(false, "This field is mandatory");
                }
            }

            return ValidationResult.ValidResult;
        }

        [ExcludeFromCodeCoverage]
        private object GetBoundValue(object value)
        {
            if (value is BindingExpression)
            {
                BindingExpression binding = (BindingExpression)value;
                object dataItem = binding.DataItem;
                string propertyPath = binding.ParentBinding.Path.Path;
                // The binding path is used as one property name on the data item's type, read by
                // reflection.
                return dataItem.GetType().GetProperty(propertyPath).GetValue(dataItem, null);
            }
            return value;
        }
    }
}
