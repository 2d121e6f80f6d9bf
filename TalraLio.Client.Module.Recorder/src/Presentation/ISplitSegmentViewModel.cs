/*
 * Split segment view model that exposes whether it is not the last segment.
 */
namespace TalraLio.Client.Module.Recorder.Presentation;

public interface ISplitSegmentViewModel
{
    bool IsNotLast { get; set; }
}
