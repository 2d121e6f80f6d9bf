/*
 * User setting keys. Each static field holds its own name as text, for example
 * FoldersWIPCompletedDays holds "FoldersWIPCompletedDays".
 */
namespace TalraLio.Client.API.Data.Constants
{
    public static class UserSettingKeys
    {
        public static string FoldersSecretariesCompletedDays = nameof(FoldersSecretariesCompletedDays);
        public static string FoldersSecretariesCompletedHours = nameof(FoldersSecretariesCompletedHours);
        public static string FoldersCompletedCompletedDays = nameof(FoldersCompletedCompletedDays);
        public static string FoldersWIPCompletedDays = nameof(FoldersWIPCompletedDays);
        public static string KaraokeAudioHighlight = nameof(KaraokeAudioHighlight);
        public static string KaraokeScrollToHighlight = nameof(KaraokeScrollToHighlight);
    }
}
