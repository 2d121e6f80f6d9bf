namespace TalraLio.Client.Module.Recorder.Presentation;

/// <summary>
/// One part of a task being split; every part but the last shows a divider after it.
/// </summary>
public class SplitSegmentViewModel : ISplitSegmentViewModel
{
    public bool IsNotLast { get; set; }
}
