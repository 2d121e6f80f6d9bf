using System.ComponentModel;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.Recorder.View
{
    // The interfaces the recorder's views declare (each implemented by the view of the matching name;
    // RecorderModule registers the views by their own types).

    /// <summary>The recorder's docking layout (RecorderView); it registers itself with the recorder context manager as a layout view.</summary>
    public interface IRecorderView : IRecorderLayoutView
    {
        void SetAttachmentsPanelMaxWidth();

        void CollapseHorizontalAutoHideGroup();
    }

    /// <summary>The record/playback tab (RecorderTaskView); it raises PropertyChanged for its caption.</summary>
    public interface IRecorderTaskView : INotifyPropertyChanged
    {
    }

    /// <summary>The bar above the recorder (RecorderTopBarView).</summary>
    public interface IRecorderTopBarView
    {
    }

    /// <summary>The task title strip (TaskTitleView).</summary>
    public interface ITaskTitleView
    {
    }

    /// <summary>The split panel shown while a typist reviews a dictation (SplitView).</summary>
    public interface ISplitView
    {
    }

    /// <summary>The transport controls: standard, mini and proofread layouts.</summary>
    public interface IAudioControlsView
    {
    }
}
