namespace TalraLio.Client.Audio
{
    /// <summary>
    /// Kinds of audio error raised through <see cref="Events.AudioErrorEvent"/>.
    /// </summary>
    public enum AudioError
    {
        Success = 0,
        General,
        NoRecordingDevice,
        NoPlaybackDevice,
        AudioChannelNotDetected,
        AudioChannelAlreadyInUse,
        AudioChannelIncompatible,
        AudioChannelRequiresTerminalServer,
        AudioChannelTerminalServerAddOns,
        DeviceManagerNotInitialised,
        NoDeviceDetected,
        PlaybackDeviceRemoved,
        // Names the recorder module (017) reads.
        AudioError = General,
        AudioChannelTerminalServer = AudioChannelRequiresTerminalServer,
        NoDevice = NoDeviceDetected
    }
}
