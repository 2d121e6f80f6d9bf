/*
 * Stages of a session import, numbered 0 to 4.
 */
namespace TalraLio.Core
{
    public enum SessionImportStatus
    {
        Ready = 0,
        Importing = 1,
        Committing = 2,
        Complete = 3,
        Failed = 4,
    }
}
