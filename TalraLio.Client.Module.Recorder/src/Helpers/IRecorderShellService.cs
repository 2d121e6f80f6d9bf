/*
 * Controls the recorder window for a task: shows it, checks whether it is visible, activates it,
 * sets its window state and closes it. CloseRecorder saves changes by default.
 */
using System.Windows;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IRecorderShellService
    {
        void Show(ITaskViewModel task);

        bool IsShellVisible();

        void Activate();

        void SetWindowState(WindowState windowState);

        void CloseRecorder(bool saveChanges = true);

        ITaskViewModel Task { get; }
    }
}
