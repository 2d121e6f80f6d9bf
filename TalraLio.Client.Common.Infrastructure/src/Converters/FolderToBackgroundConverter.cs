/*
 * Picks a background brush for a folder from two bound values: a TalraLioFolderType at index 0 and
 * a Guid work group id at index 1. If either value is missing or of another type, it returns
 * DependencyProperty.UnsetValue, so the binding falls back to its fallback or default value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class FolderToBackgroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var folderType = values[0] as TalraLioFolderType?;
            var workGroupId = values[1] as Guid?;

            if (folderType.HasValue && workGroupId.HasValue)
            {
                if (folderType.HasValue)
                {
                    switch (folderType.Value)
                    {
                        // WorkGroup folders always get the dark blue (0,70,150) brush.
                        // AdminAuthorsTask gets it only when the id equals
                        // WellKnownGuids.SecsFolder, and gets light grey otherwise.
                        case TalraLioFolderType.WorkGroup:
                            return new SolidColorBrush(Color.FromRgb(0, 70, 150));
                        case TalraLioFolderType.AdminAuthorsTask:
                            if (workGroupId.Value == WellKnownGuids.SecsFolder)
                            {
                                return new SolidColorBrush(Color.FromRgb(0, 70, 150));
                            }
                            else
                            {
                                return new SolidColorBrush(Color.FromRgb(240, 241, 242));
                            }
                    }
                }

                // Every other folder type gets the light grey (240,241,242) brush.
                return new SolidColorBrush(Color.FromRgb(240, 241, 242));
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
