namespace TalraLio.Client.Infrastructure.States
{
    /// <summary>
    /// Explicit values; Overwrite is the default at 0.
    /// </summary>
    public enum RecordMode
    {
        Overwrite = 0,
        Insert = 1,

        // The recorder's (017) other name for Overwrite.
        Overtype = Overwrite
    }
}
