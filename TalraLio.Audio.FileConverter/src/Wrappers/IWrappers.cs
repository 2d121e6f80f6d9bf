/*
 * Interfaces for running an action as a Task and for pausing the current thread for a number of
 * milliseconds.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Audio.FileConverter.Wrappers
{
    internal interface ITaskWrapper
    {
        Task Run(Action action);
    }

    internal interface IThreadWrapper
    {
        void Sleep(int millisecondsTimeout);
    }
}
