/*
 * Kinds of file; Unknown is -1, so the default 0 means Dictation.
 */
namespace TalraLio.Core
{
    public enum FileTypes
    {
        Unknown = -1,
        Dictation = 0,
        WordDocument = 1,
        Icon = 2,
    }
}
