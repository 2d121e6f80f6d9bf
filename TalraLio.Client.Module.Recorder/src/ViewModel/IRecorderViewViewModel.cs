using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public interface IRecorderViewViewModel
    {
        ITaskViewModel CurrentTask { get; set; }

        /// <summary>
        /// Whether the details panel is active.
        /// </summary>
        bool DetailsActive { get; set; }
        
        /// <summary>
        /// Gets a value indicating whether this user has training voice recognition profile 
        /// user right.
        /// </summary>
        bool HasProfilingRight { get; set; }
    }
}
