/*
 * Maps a MessageType to a relative path string for its icon file, not to an ImageSource object. A
 * binding target such as Image.Source has to turn that string into an image through WPF type
 * conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class MessageTypeToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// These paths are relative and climb two parent directories, so where they lead depends on
        /// the base location the target resolves them against.
        /// </summary>
        public const string ErrorMessageString = @"..\..\Resources\Warning Icon_red_64.png";
        public const string WarningMessageString = @"..\..\Resources\Warning Icon_64.png";
        public const string InformationMessageString = @"..\..\Resources\Info_Icon_64.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageResourceString;

            var typeOfMessage = value as MessageType?;
            if (typeOfMessage == null)
            {
                imageResourceString = string.Empty;
            }
            else if (typeOfMessage == MessageType.Error)
            {
                imageResourceString = ErrorMessageString;
            }
            else if (typeOfMessage == MessageType.Warning)
            {
                imageResourceString = WarningMessageString;
            }

            else if (typeOfMessage == MessageType.Information)
            {
                imageResourceString = InformationMessageString;
            }
            else
            {
                // A value that is not Error, Warning or Information yields an empty string rather
                // than a path, just as null does above.
                imageResourceString = string.Empty;
            }

            return imageResourceString;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
