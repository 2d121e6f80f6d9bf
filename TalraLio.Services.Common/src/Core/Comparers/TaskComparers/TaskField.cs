/*
 * Task fields a task comparer can sort by; currently only CreationDateUtc.
 */
namespace TalraLio.Core.Comparers.TaskComparers
{
    public enum TaskField
    {
        CreationDateUtc,
    }
}
