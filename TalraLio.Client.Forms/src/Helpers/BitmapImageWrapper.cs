/*
 * Wraps one BitmapImage created in the constructor and re-raises its download, decode and change
 * events as the wrapper's own, always with the image as sender and empty event args.
 */
using System;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Forms.Helpers
{
  public class BitmapImageWrapper : IBitmapImageWrapper
  {
    public event EventHandler DownloadFailed;
    public event EventHandler DownloadCompleted;
    public event EventHandler Changed;
    public event EventHandler DecodeFailed;

    public BitmapImageWrapper()
    {
      Image = new BitmapImage();
      RegisterEvents();
    }

    public BitmapImage Image { get; }

    /// <summary>
    /// BeginInit and EndInit bracket the property writes; a BitmapImage can be initialized only
    /// once, so a second call on the same wrapper throws InvalidOperationException.
    /// </summary>
    public void SetImageSource(Uri uri, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption = BitmapCacheOption.None)
    {
      Image.BeginInit();
      Image.CacheOption = cacheOption;
      Image.CreateOptions = createOptions;
      Image.UriSource = uri;
      Image.EndInit();
    }

    private void RegisterEvents()
    {
      Image.DownloadFailed += (s, e) => DownloadFailed?.Invoke(Image, EventArgs.Empty);
      Image.DownloadCompleted += (s, e) => DownloadCompleted?.Invoke(Image, EventArgs.Empty);
      Image.Changed += (s, e) => Changed?.Invoke(Image, EventArgs.Empty);
      Image.DecodeFailed += (s, e) => DecodeFailed?.Invoke(Image, EventArgs.Empty);
    }
  }
}
