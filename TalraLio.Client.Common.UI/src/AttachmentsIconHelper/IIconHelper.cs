/*
 * Contract for turning a file path into a displayable icon bitmap.
 */
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Common.UI.AttachmentsIconHelper
{
    public interface IIconHelper
    {
        BitmapSource CreateIconBitmap(string filePath);
    }
}
