/*
 * Converts one dictation, chosen by index and file details, into an unnamed tuple of a string and
 * a TimeSpan.
 */
using TalraLio.Interop2.SoltaRel;
using System;

namespace TalraLio.Devices.Olympus.Sync
{
    internal interface IConversionHelper
    {
        (string, TimeSpan) Convert(int dictationIndex, DeviceSyncFileDetails fileDetails, OAFile audioFile);
    }
}
