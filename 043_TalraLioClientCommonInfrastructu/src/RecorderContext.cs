namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// The recorder's contexts (modes and layouts); each loads its own views.
    /// </summary>
    public enum RecorderContext
    {
        Default = 0,
        Dictation,
        TypistReviewDictation,
        Playback,
        Rtt,
        Record,
        RecordMinimal,
        Proof,
        Proofreading,
        Split,
        SplittingVoiceFile,
        TaskSplit,
        EditingFile,
        Comments,
        Audio,
        Mini,
        ShowMiniPlayer,
        ShowAll
    }
}
