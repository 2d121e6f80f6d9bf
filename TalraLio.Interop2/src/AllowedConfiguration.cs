namespace TalraLio.Interop2
{
    /// <summary>
    /// What a user may do from a dictation device, sent to the device in its configuration's Options
    /// (the audio manager sets RECORD, adds WORK_TYPE for users with the new-file right, and gives
    /// authors and secretaries AUTHOR, which includes both).
    /// </summary>
    public static class AllowedConfiguration
    {
        public const int RECORD = 0x01;

        public const int WORK_TYPE = 0x02;

        public const int AUTHOR = RECORD | WORK_TYPE | 0x04;
    }
}
