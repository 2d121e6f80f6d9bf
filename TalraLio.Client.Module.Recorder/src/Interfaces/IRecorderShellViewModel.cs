/*
 * View model behind the recorder window. It holds the task given to Initialise and exposes
 * commands for closing, state changes, shrinking, expanding, mini mode and audio operations. It
 * also exposes bindings for size, position, window state and topmost, and raises HideRequested and
 * ShowRequested for the view to act on.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderShellViewModel
    {
        ITaskViewModel Task { get; }
        void Initialise(ITaskViewModel taskViewModel);

        void UpdateContextView();

        event EventHandler HideRequested;
        event EventHandler ShowRequested;

        ICommand ClosingCommand { get; }
        ICommand ClosedCommand { get; }
        ICommand StateChangedCommand { get; }
        ICommand ShrinkCommand { get; }
        ICommand ExpandCommand { get; }
        ICommand ToggleMiniModeCommand { get; }
        ICommand AudioControlsOperationCommand { get; }

        /// <summary>
        /// The minimum sizes are read-only; height, width and MaxWidth are settable.
        /// </summary>
        bool IsResizeBehaviorEnabled { get; }
        bool CanShrink { get; }
        bool CanExpand { get; }

        SizeToContent SizeToContent { get; }
        ResizeMode ResizeMode { get; }
        WindowState WindowState { get; set; }        

        int WindowPositionX { get; set; }
        int WindowPositionY { get; set; }

        double MinHeight { get; }
        double Height { get; set; }
        double MinWidth { get; }
        double Width { get; set; }
        double MaxWidth { get; set; }
        bool Topmost { get; set; }

        /// <summary>
        /// saveChanges defaults to true, so a plain call keeps changes.
        /// </summary>
        void CloseRecorder(bool saveChanges = true);
    }
}
