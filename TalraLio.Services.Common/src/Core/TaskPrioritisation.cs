/*
 * How tasks are ordered; TranscriptionBeforeCorrection is 0, the default.
 */
namespace TalraLio.Core
{
    public enum TaskPrioritisation
    {
        TranscriptionBeforeCorrection,
        SubmittedDate
    }
}
