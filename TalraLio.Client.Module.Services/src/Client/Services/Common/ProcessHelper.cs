using System.Diagnostics;

namespace TalraLio.Client.Services.Common
{
    /// <summary>
    /// Starts processes (057 AboutViewModel opens links and files through it).
    /// </summary>
    public interface IProcessHelper
    {
        Process Start(ProcessStartInfo startInfo);
    }

    public class ProcessHelper : IProcessHelper
    {
        public Process Start(ProcessStartInfo startInfo)
        {
            return Process.Start(startInfo);
        }
    }

    /// <summary>
    /// Sets the priority class of the running client process (058 at start-up).
    /// </summary>
    public interface IProcessPrioritySetter
    {
        void SetPriority(ProcessPriorityClass priority);
    }

    public class ProcessPrioritySetter : IProcessPrioritySetter
    {
        public void SetPriority(ProcessPriorityClass priority)
        {
            Process.GetCurrentProcess().PriorityClass = priority;
        }
    }
}
