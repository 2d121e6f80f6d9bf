/*
 * Holds the Ogg stream identifier and segment limits.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Audio.Container.Ogg
{
    [ExcludeFromCodeCoverage]
    internal static class Constants
    {
        public const uint OggStreamId = 0x37C4E772;

        /// <summary>
        /// Lacing values are one byte each, which caps a page at 255 × 255 = 65025 body bytes.
        /// </summary>
        public const int MaxSegmentSize = 255;
        public const int MaxSegmentsPerPage = 255;
    }
}
