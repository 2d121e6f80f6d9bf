/*
 * Lists the fixed pixel size for each WindowSize: Large is 100, Medium and Default are 75, and
 * Small is 50.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;

namespace TalraLio.Now.Module.Pebble.Helper
{
    [ExcludeFromCodeCoverage]
    public static class PebbleSizes
    {
        /// <summary>
        /// Every read builds a new list and new PebbleSizeInfo objects, so two reads never return
        /// the same instances.
        /// </summary>
        public static IEnumerable<PebbleSizeInfo> PebbleSizeDefinitions => new List<PebbleSizeInfo>{Large, Medium, Small, Default};

        public static PebbleSizeInfo Large => new PebbleSizeInfo { WindowSize = WindowSize.Large, Size = 100 };

        public static PebbleSizeInfo Medium => new PebbleSizeInfo { WindowSize = WindowSize.Medium, Size = 75 };

        public static PebbleSizeInfo Default => new PebbleSizeInfo { WindowSize = WindowSize.Default, Size = 75 };

        public static PebbleSizeInfo Small => new PebbleSizeInfo { WindowSize = WindowSize.Small, Size = 50 };
    }
}
