/*
 * Bit flags for sync options; None is 0 and Unlock is 1.
 */
using System;

namespace TalraLio.Client.API.Data.Model
{
    [Flags]
    public enum SyncOption: long
    {
        None,
        Unlock = 1,
    }
}
