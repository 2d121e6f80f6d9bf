/*
 * Callback that receives the time left on a countdown.
 */
using System;

namespace TalraLio.Client.API.Common.Utility
{
    public delegate void CountdownProgressReporter(TimeSpan remainingTime);
}
