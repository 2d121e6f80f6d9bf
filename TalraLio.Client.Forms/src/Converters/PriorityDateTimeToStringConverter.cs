/*
 * Multi-binding converter that builds the display text for a priority. It expects exactly three
 * values: the priority option, an escalation due date and the highest priority option. Only when
 * the priority escalates at a date-time and is the highest priority does the text also include the
 * due date. Otherwise it falls back to the priority's display name, or to an empty string when
 * there is no priority.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.Converters
{
    using System.Linq;

    public class PriorityDateTimeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong value count is a binding setup error, so it throws instead of returning a
            // fallback.
            if (values == null || values.Count() != 3)
            {
                throw new ArgumentException("Invalid Type", "values");
            }

            PriorityFormFieldOption priority = null;
            // The exact-type check means a subclass of PriorityFormFieldOption counts as no
            // priority.
            if (values[0] != null && values[0].GetType() == typeof(PriorityFormFieldOption))
            {
                priority = values[0] as PriorityFormFieldOption;
            }

            if (priority == null)
            {
                return string.Empty;
            }

            if (values[2] == null)
            {
                return priority.DisplayName;
            }

            // A missing or non-DateTime due date still shows the plain display name.
            if (values[1]?.GetType() != typeof(DateTime))
            {
                return priority.DisplayName;
            }

            if (values[2].GetType() != typeof(PriorityFormFieldOption))
            {
                return priority.DisplayName;
            }

            if (targetType != typeof(string) || targetType != typeof(string))
            {
                return priority.DisplayName;
            }

            var escalateDueDate = (DateTime?)values[1];
            var highestPriority = (PriorityFormFieldOption)values[2];

            // Compared with ==, so the result depends on how PriorityFormFieldOption defines
            // equality.
            if (priority.EscalateType == EscalateType.EscalatesAtDateTime && priority == highestPriority)
            {
                // The "g" pattern gives the short date and short time, formatted with the current
                // thread culture rather than the converter's culture argument.
                var escalateDueString = escalateDueDate?.ToString("g");

                // The parts are joined with a single space, for example the display name, a space,
                // and then the short date-time.
                return string.Join(" ", priority.DisplayName, escalateDueString);
            }

            return priority.DisplayName;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
