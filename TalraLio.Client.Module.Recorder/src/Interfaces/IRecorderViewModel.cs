/*
 * Recorder tab item that carries a settable task.
 */
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderViewModel : IRecorderTabItem
    {
        ITaskViewModel Task { get; set; }
    }
}
