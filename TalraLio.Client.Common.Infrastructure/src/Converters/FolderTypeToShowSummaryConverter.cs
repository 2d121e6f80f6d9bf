/*
 * Shows a summary element only for the Shared, SubmittedBy, AuthorsTasks, AdminAuthorsTask,
 * SharedAuthorsTask and Team folder types. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class FolderTypeToShowSummaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selectedFolderProperty = value as TalraLioFolderType?;

            if (selectedFolderProperty == TalraLioFolderType.Shared || selectedFolderProperty == TalraLioFolderType.SubmittedBy || selectedFolderProperty == TalraLioFolderType.AuthorsTasks
                || selectedFolderProperty == TalraLioFolderType.AdminAuthorsTask || selectedFolderProperty == TalraLioFolderType.SharedAuthorsTask || selectedFolderProperty == TalraLioFolderType.Team)
            {
                return Visibility.Visible;
            }
            else
            {
                // Any other type, null, or a value that is not a TalraLioFolderType gives Hidden
                // rather than Collapsed, so the hidden element still takes up its layout space.
                return Visibility.Hidden;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
