/*
 * Pairs a WindowSize with its pixel size, for use by the size converters.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;

namespace TalraLio.Now.Module.Pebble.Helper
{
    [ExcludeFromCodeCoverage]
    public class PebbleSizeInfo
    {
        public WindowSize WindowSize { get; set; }

        public int Size { get; set; }
    }
}
