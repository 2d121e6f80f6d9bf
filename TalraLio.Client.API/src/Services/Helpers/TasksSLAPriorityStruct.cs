/*
 * Mutable counts of high, medium and low priority tasks.
 */
namespace TalraLio.Client.API.Services.Helpers
{
    public struct TasksSLAPriorityStruct
    {
        public int High;
        public int Medium;
        public int Low;
    }
}
