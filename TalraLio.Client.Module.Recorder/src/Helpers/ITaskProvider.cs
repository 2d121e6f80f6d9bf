/*
 * Starts an action and returns the Task that runs it.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface ITaskProvider
    {
        Task StartNew(Action action);
    }
}
