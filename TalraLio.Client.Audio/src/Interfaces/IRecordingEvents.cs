using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using System;

namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Used to update any ribbon bases when some audio event happens in the BHO control.
    /// </summary>
    public interface IRecordingEvents
    {
        event Action<State> StateChanged;
        event Action<RecordMode> RecordModeChanged;
        event Action<int> LengthChanged;
        event Action<int> VolumeChanged;
        event Action<int> PositionChanged;
        event Action<AudioTimelineModel> TimelineChanged;
    }
}
