/*
 * Builds a WPF BitmapImage from the given URI, giving the cache a replaceable creation step.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class BitmapFactory : IBitmapFactory
    {
        public ImageSource Create(Uri source)
        {
            return new BitmapImage(source);
        }
    }
}
