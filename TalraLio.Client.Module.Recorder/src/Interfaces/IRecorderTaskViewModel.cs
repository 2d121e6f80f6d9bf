/*
 * Holds the current task and whether its title should be visible.
 */
using System.Windows;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderTaskViewModel
    {
        ITaskViewModel CurrentTask { get; set; }

        Visibility TitleVisibility { get; }
    }
}
