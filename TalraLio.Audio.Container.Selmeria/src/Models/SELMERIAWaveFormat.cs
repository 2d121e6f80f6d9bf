/*
 * Defines enumerations for stream source, encryption mode, audio format tag, transaction state,
 * transaction type and write mode.
 */
namespace TalraLio.Audio.Container.Selmeria.Models
{
    internal enum DataSource
    {
        Data,
        Wave
    }

    public enum EncryptionMode
    {
        Disabled,
        SiteCompatibility,
        Site,
        Department
    }

    public enum FormatTag
    {
        OPUS,
        PCM,
        GSM,
    }

    internal enum TransactionState
    {
        Open,
        Closed
    }

    /// <summary>
    /// Repeats WriteMode's Overwrite and Insert and adds Delete for removed ranges.
    /// </summary>
    internal enum TransactionType
    {
        Overwrite,
        Insert,
        Delete
    }

    public enum WriteMode
    {
        Overwrite,
        Insert
    }
}
