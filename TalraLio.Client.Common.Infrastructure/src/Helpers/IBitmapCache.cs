using System;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Hands out one image per URI, made once and kept.
    /// </summary>
    public interface IBitmapCache
    {
        ImageSource Get(Uri imageUri);
    }
}
