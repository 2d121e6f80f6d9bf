/*
 * Contract for deciding whether an EOL press, given a threshold and a time, is processed.
 */
using System;

namespace TalraLio.GalveVex
{
    public interface IEOLTimer
    {
        bool ShouldEOLBeProcessed(int eolPressThreshold, DateTime now);
    }
}
