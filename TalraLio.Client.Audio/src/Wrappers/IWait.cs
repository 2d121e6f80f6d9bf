/*
 * Abstraction for blocking for a given period, used by CommandManager for its terminal server
 * delay.
 */
using System;

namespace TalraLio.Client.Audio.Wrappers
{
    public interface IWait
    {
        void WaitFor(TimeSpan period);
    }
}
