/*
 * Turns a file path into a WPF icon bitmap and caches one bitmap per extension for the life of the
 * instance. CreateIconBitmap first tries the icon registered for the extension, then the icon
 * associated with the file itself, and finally a rendered placeholder that shows the extension.
 * Both system paths pass through ExtractBitmap, which copies GDI pixels into a BitmapSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using TalraLio.Client.Common.UI.AttachmentsIconHelper.View;
using TalraLio.Client.Common.UI.AttachmentsIconHelper.ViewModel;
using TalraLio.Client.Common.UI.Properties;
using Microsoft.Win32;
using Path = System.IO.Path;

namespace TalraLio.Client.Common.UI.AttachmentsIconHelper
{
    public class IconHelper : IIconHelper
    {
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        [DllImport("Shell32", CharSet = CharSet.Auto)]
        private static extern int ExtractIconEx([MarshalAs(UnmanagedType.LPTStr)]
           string lpszFile, int nIconIndex, IntPtr[] phIconLarge, IntPtr[] phIconSmall, int nIcons);

        /// <summary>
        /// Keyed by Path.GetExtension with the default case-sensitive comparer, so ".PDF" and
        /// ".pdf" are cached separately, and all files without an extension share one entry.
        /// </summary>
        private readonly Dictionary<string, BitmapSource> _iconBitmapCache = new Dictionary<string, BitmapSource>();

        public BitmapSource CreateIconBitmap(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return null;

            // Every file with the same extension gets the first bitmap stored for it, even if that
            // bitmap came from one particular file's own icon.
            if (_iconBitmapCache.ContainsKey(Path.GetExtension(filePath)))
                return _iconBitmapCache[Path.GetExtension(filePath)];

            var bitmapSource = GetIconImage(Path.GetExtension(filePath)) ?? GetIconImageFromFile(filePath);
            if (bitmapSource == null)
            {
                bitmapSource = GeneratePlaceholderFileIcon(Path.GetExtension(filePath));
            }

            // Placeholders are cached as well, so a failed lookup is not repeated for that
            // extension.
            _iconBitmapCache.Add(Path.GetExtension(filePath), bitmapSource);
            return bitmapSource;
        }

        private BitmapSource GetIconImageFromFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    using (Icon theIcon = Icon.ExtractAssociatedIcon(filePath))
                    {
                        return ExtractBitmap(theIcon);
                    }
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Reads the extension's default value under HKEY_CLASSES_ROOT as a type name, then that
        /// type's DefaultIcon value, which is a "path,index" string. Any missing key or value
        /// throws inside the try and yields null.
        /// </summary>
        private BitmapSource GetIconImage(string derivedExtension)
        {
            try
            {
                RegistryKey key, subKey;
                string filetype;
                key = Registry.ClassesRoot;
                subKey = key.OpenSubKey(derivedExtension);
                subKey.GetValueNames();
                filetype = subKey.GetValue("").ToString();
                key = key.OpenSubKey(filetype).OpenSubKey("DefaultIcon");
                var iconLoc = key.GetValue("").ToString().Split(',');
                // A value with no comma is treated as index 0, e.g. "app.exe" becomes ["app.exe",
                // "0"].
                if (iconLoc.Length < 2)
                {
                    iconLoc = new[] { iconLoc[0], "0" };
                }
                var lgIcon = new IntPtr[] { IntPtr.Zero };
                var smIcon = new IntPtr[] { IntPtr.Zero };
                ExtractIconEx(iconLoc[0], Convert.ToInt16(iconLoc[1]), lgIcon, smIcon, 1);
                return ExtractBitmap(Icon.FromHandle(lgIcon[0]));
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// GetHbitmap creates a GDI object that the garbage collector does not release, so the
        /// finally block deletes it after WPF has copied the pixels, even if the copy throws.
        /// </summary>
        private BitmapSource ExtractBitmap(Icon icon)
        {
            if (icon != null)
            {
                IntPtr handle = icon.ToBitmap().GetHbitmap();
                try
                {
                    return Imaging.CreateBitmapSourceFromHBitmap(handle,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(handle);
                }
            }

            return null;
        }

        /// <summary>
        /// Expects a leading dot, as Path.GetExtension gives: ".pdf" shows "pdf", while null or
        /// empty shows the Resources.File text. Results are not cached here.
        /// </summary>
        public static BitmapSource GeneratePlaceholderFileIcon(string extension)
        {
            extension = string.IsNullOrEmpty(extension) ? Resources.File : extension.Remove(0, 1);
            var size = new System.Windows.Size(50, 50);
            var viewModel = new DefaultIconViewModel();
            var view = new DefaultIconView(viewModel);
            // Layout is run by hand because the view is not in a window; Arrange sets the
            // ActualWidth and ActualHeight that then size the bitmap.
            view.BeginInit();
            view.Measure(size);
            view.Arrange(new Rect(size));
            viewModel.Extension = extension;
            view.EndInit();

            var bmp = new RenderTargetBitmap(
                (int)view.ActualWidth,
                (int)view.ActualHeight, 82, 82,
                System.Windows.Media.PixelFormats.Pbgra32);

            bmp.Render(view);
            return bmp;
        }
    }
}
