/*
 * Where to insert relative to a target item: before, after, centre.
 */
using System;

namespace TalraLio.Client.Forms.Helpers
{
    [Flags]
    public enum RelativeInsertPosition
    {
        BeforeTargetItem = 0x00,
        AfterTargetItem = 0x01,
        TargetItemCenter = 0x02
    }
}
