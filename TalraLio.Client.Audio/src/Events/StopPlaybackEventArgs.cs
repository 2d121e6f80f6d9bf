namespace TalraLio.Client.Audio.Events
{
    /// <summary>
    /// Reason for requiring playback to stop
    /// <see cref="StopPlaybackEvent"/>
    /// </summary>
    public enum StopPlaybackReason
    {
        Unspecified,
        SettingsModified,
    }

    /// <summary>
    /// EventArgs for the stop playback event
    /// </summary>
    public class StopPlaybackEventArgs
    {
        public StopPlaybackEventArgs(StopPlaybackReason stopPlaybackReason)
        {
            StopPlaybackReason = stopPlaybackReason;
        }

        public StopPlaybackReason StopPlaybackReason { get; private set; }
    }
}
