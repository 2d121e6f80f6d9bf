using System;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Makes an image from a URI.
    /// </summary>
    public interface IBitmapFactory
    {
        ImageSource Create(Uri source);
    }
}
