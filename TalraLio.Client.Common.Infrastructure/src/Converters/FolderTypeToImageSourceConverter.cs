/*
 * Builds a folder icon from three bound values: a TalraLioFolderType, a secretary flag and a work
 * group id. It picks an icon name from the folder type and formats that name with a size into a
 * pack URI. If any value is missing or of the wrong type, it returns UnsetValue instead of an
 * image. ConvertBack throws, so the converter suits one-way multi-bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class FolderTypeToImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// {0} takes the icon name chosen in Convert and {1} the size string, which gives, for
        /// example, Drafts-Blue-32x32.png.
        /// </summary>
        public string UriFormat = @"pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/{0}-{1}.png";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var folderType = values[0] as TalraLioFolderType?;
            var isSecretary = values[1] as bool?;
            var workGroupId = values[2] as Guid?;

            // The converter parameter, if there is one, is used as written for the size part of
            // the file name; without one the size defaults to 32x32.
            string size = parameter != null ? parameter.ToString() : "32x32";

            if (folderType.HasValue  && isSecretary.HasValue && workGroupId.HasValue)
            {
                string image;

                switch (folderType.Value)
                {
                    case TalraLioFolderType.Drafts:
                        image = "Drafts-Blue";
                        break;
                    case TalraLioFolderType.AdminAuthorsTask:
                        // The secretary flag is tested first, so a secretary sees the Secretary
                        // icon even for the SecsFolder work group. Only non-secretaries are then
                        // checked against WellKnownGuids.SecsFolder.
                        if (isSecretary.Value)
                        {
                            image = "Secretary";
                        }
                        else if (workGroupId.Value == WellKnownGuids.SecsFolder)
                        {
                            image = "Secretaries";
                        }
                        else
                        {
                            image = "Building-Blue";
                        }
                        break;
                    case TalraLioFolderType.SharedAuthorsTask:
                        // Unlike AdminAuthorsTask, this case does not look at the work group id.
                        if (isSecretary.Value)
                        {
                            image = "Author";
                        }
                        else
                        {
                            image = "Building-Blue";
                        }
                        break;
                    case TalraLioFolderType.User:
                        image = "Person-Blue";
                        break;
                    case TalraLioFolderType.CompanyRoot:
                        image = "Building-Blue";
                        break;
                    case TalraLioFolderType.WorkGroup:
                        image = "Authors";
                        break;
                    case TalraLioFolderType.Team:
                        image = "Group-Blue";
                        break;
                    case TalraLioFolderType.Shared:
                        image = "WIP-Blue";
                        break;
                    case TalraLioFolderType.Completed:
                        image = "Completed-Green";
                        break;
                    case TalraLioFolderType.Deleted:
                        image = "Deleted-Red";
                        break;
                    case TalraLioFolderType.SubmittedBy:
                        image = "SubmittedBy";
                        break;
                    case TalraLioFolderType.AuthorsTasks:
                        image = "AuthorsTasks";
                        break;
                    // Any folder type that is not listed above gets the Tray-Blue icon.
                    default:
                        image = "Tray-Blue";
                        break;
                }

                // For example, Completed with the parameter 16x16 gives
                // .../Icons/Completed-Green-16x16.png. A new BitmapImage is created on each call.
                return new BitmapImage(new Uri(String.Format(UriFormat, image, size), UriKind.RelativeOrAbsolute));
            }
            else
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
