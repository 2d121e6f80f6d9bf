/*
 * Defines the bindable state and commands of an audio control panel: a task or a recording is
 * handed in through the initialise methods, playback and recording figures are exposed as
 * read-only properties, and transport and seek-bar drag actions are exposed as commands. Because
 * it extends INotifyPropertyChanged, implementations can raise change notifications so that bound
 * views refresh.
 */
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IAudioControlsViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Task can only be set through this interface; callers read IsTaskOpen instead.
        /// </summary>
        ITaskViewModel Task { set; }
        bool IsTaskOpen { get; }

        void Initialise(ITaskViewModel task);

        void InitialiseRecording(IRecording recording);

        bool IsDownloading { get; set; }
        bool IsExpanded { get; set; }
        int DownloadProgress { get; set; }

        int AudioLength { get; }
        int AudioPosition { get; }

        int PeakVolume { get; }

        bool IsInserting { get; set; }
        long InsertPosition { get; set; }

        int? SelectedCommentPosition { get; set; }
        RecordMode RecordMode { get; set; }

        RecorderState RecorderState { get; }

        ICommand RecordCommand { get; }
        ICommand PlayCommand { get; }
        ICommand StopCommand { get; }
        ICommand RewindCommand { get; }
        ICommand FastForwardCommand { get; }
        ICommand JumpToStartCommand { get; }
        ICommand JumpToEndCommand { get; }
        ICommand RecordModeCommand { get; }

        ICommand PositionChangedCommand { get; }
        ICommand DragStartedCommand { get; }
        ICommand DragDeltaCommand { get; }
        ICommand DragCompletedCommand { get; }
    }
}
