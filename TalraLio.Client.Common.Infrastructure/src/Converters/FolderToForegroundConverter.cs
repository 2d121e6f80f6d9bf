/*
 * Picks a text brush for a folder from two bound values, the folder type and the folder id, for
 * use in a multi-binding. DefaultSite folders get white, and so does the BigCaptionOutgoing folder
 * whose id equals WellKnownGuids.SecsFolder. Any other pair with both values set gets a dark grey
 * brush.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class FolderToForegroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as casts give null when a slot holds a value of another type, so an unbound or
            // mistyped value falls through to UnsetValue below.
            TalraLioFolderType? folderType = values[0] as TalraLioFolderType?;
            Guid? folderId = values[1] as Guid?;

            if (folderId != null && folderType != null)
            {
                switch (folderType)
                {                  
                    case TalraLioFolderType.DefaultSite:
                        return new SolidColorBrush(Colors.White);
                    case TalraLioFolderType.BigCaptionOutgoing:
                        if (folderId == WellKnownGuids.SecsFolder)
                        {
                            return new SolidColorBrush(Colors.White);
                        }
                        else
                        {
                            return new SolidColorBrush(Color.FromRgb(51, 51, 50));
                        }
                    default:
                        return new SolidColorBrush(Color.FromRgb(51, 51, 50));
                }
            }

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
