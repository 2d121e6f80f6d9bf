/*
 * Spacing after a sentence; Single is 0, the default.
 */
namespace TalraLio.Core
{
    public enum SentenceSpacing
    {
        Single,
        Double
    }
}
