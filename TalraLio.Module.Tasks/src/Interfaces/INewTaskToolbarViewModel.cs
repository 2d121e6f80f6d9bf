/*
 * Toolbar contract that pairs a create command with a CanCreate flag for each of three task kinds,
 * voice, now and ambient, plus a JSInjected event carrying a string.
 */
using System;
using System.Windows.Input;

namespace TalraLio.Module.Tasks.Interfaces
{
    public interface INewTaskToolbarViewModel
    {
        event EventHandler<string> JSInjected;
        ICommand CreateVoiceTaskCommand { get; }
        ICommand CreateNowTaskCommand { get; }
        ICommand CreateAmbientTaskCommand { get; }
        bool CanCreateVoiceTask { get; }
        bool CanCreateNowTask { get; }
        bool CanCreateAmbientTask { get; }
    }
}
