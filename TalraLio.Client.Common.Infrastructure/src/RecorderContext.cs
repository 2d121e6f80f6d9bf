namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// The recorder's contexts (modes and layouts); each loads its own views.
    /// </summary>
    public enum RecorderContext
    {
        Default = 0,
        Mini,
        Proofreading,
        Split,
        Playback,
        Rtt,
        Comments,
        Audio,
        ShowAll,

        // The code names the four contexts the shell publishes (Default, Mini, Proofreading, Split)
        // differently in different places, so these are the same values under other names: the
        // context manager switches on Record, RecordMinimal, Proof and Split; RecorderModule gives the
        // task view to Default and Dictation (the two contexts the manager shows it in) and the split
        // view to TypistReviewDictation (the one it shows SplitView in); the recorder view's mini
        // player layout is ShowMiniPlayer; the top bar's splitting context is SplittingVoiceFile; the
        // split bar's Split enters TaskSplit and the top bar's cancel split returns to EditingFile.
        Record = Default,
        EditingFile = Default,
        RecordMinimal = Mini,
        Dictation = Mini,
        ShowMiniPlayer = Mini,
        Proof = Proofreading,
        TypistReviewDictation = Split,
        SplittingVoiceFile = Split,
        TaskSplit = Split
    }
}
