/*
 * View model for splitting a task's audio into parts. The number of parts and the overlap are
 * chosen from offered option lists, SplitLength is read-only, and Splits lists the resulting
 * segments. Property changes are raised through INotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Presentation;

namespace TalraLio.Client.Module.Recorder.ViewModel;

public interface ISplitViewModel : IAutoHidePanelAware, INotifyPropertyChanged
{
    int NumberOfParts { get; set; }

    IEnumerable<int> NumberOfPartsOptions { get; }

    int Overlap { get; set; }

    IEnumerable<int> OverlapOptions { get; }

    int SplitLength { get; }

    IEnumerable<ISplitSegmentViewModel> Splits { get; }

    ITaskViewModel CurrentTask { get; set; }
}
