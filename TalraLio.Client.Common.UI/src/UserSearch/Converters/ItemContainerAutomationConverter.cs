/*
 * Builds an automation identifier by prefixing the bound string with author_search_result_; a
 * null, empty or non-string value gets a fresh 32-digit GUID instead, so that identifier differs
 * on every conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Common.UI.UserSearch.Converters
{
    public class ItemContainerAutomationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputString = value as string;
            var automationGuid = !string.IsNullOrEmpty(inputString) ? inputString : Guid.NewGuid().ToString("N");

            return $"author_search_result_{automationGuid}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
