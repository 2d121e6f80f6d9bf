/*
 * Starts an action with Task.Factory.StartNew and returns the running task.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class TaskProvider : ITaskProvider
    {
        public Task StartNew(Action action)
        {
            return Task.Factory.StartNew(action);
        }
    }
}
