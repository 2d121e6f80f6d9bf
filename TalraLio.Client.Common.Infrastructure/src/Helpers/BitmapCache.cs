/*
 * Memoises image sources by URI: the first Get for a URI has the factory build one and stores it,
 * and later calls for that URI return the stored instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class BitmapCache : IBitmapCache
    {
        private readonly IDictionary<Uri, ImageSource> _cache;
        private readonly IBitmapFactory _bitmapFactory;

        public BitmapCache() : this(new Dictionary<Uri, ImageSource>(), new BitmapFactory())
        {
        }

        public BitmapCache(IDictionary<Uri, ImageSource> cache, IBitmapFactory bitmapFactory)
        {
            _cache = cache;
            _bitmapFactory = bitmapFactory;
        }

        public ImageSource Get(Uri imageUri)
        {
            // Creation runs only for a missing key, so the factory is called once per distinct
            // URI.
            if (!_cache.ContainsKey(imageUri))
            {
                _cache.Add(imageUri, _bitmapFactory.Create(imageUri));
            }
            return _cache[imageUri];
        }
    }
}
