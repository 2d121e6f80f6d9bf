/*
 * Wraps a WPF BitmapImage: set its source URI with create and cache options, then observe
 * download, change and decode events.
 */
using System;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Forms.Helpers
{
    public interface IBitmapImageWrapper
    {
        event EventHandler DownloadFailed;
        event EventHandler DownloadCompleted;
        event EventHandler Changed;
        event EventHandler DecodeFailed;

        BitmapImage Image { get; }
        void SetImageSource(Uri uri, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption = BitmapCacheOption.None);
    }
}
