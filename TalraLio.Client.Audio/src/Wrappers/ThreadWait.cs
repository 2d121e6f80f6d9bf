/*
 * Blocks the calling thread for the given period, truncated to whole milliseconds.
 */
using System;
using System.Threading;

namespace TalraLio.Client.Audio.Wrappers
{
    public class ThreadWait : IWait
    {
        public void WaitFor(TimeSpan period)
        {
            Thread.Sleep((int)period.TotalMilliseconds);
        }
    }
}
