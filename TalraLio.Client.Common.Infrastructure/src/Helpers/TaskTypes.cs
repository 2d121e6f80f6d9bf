using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Values of a client task's TaskType (an int holding TalraLio.NetCommon.TaskType), for
    /// comparisons with it.
    /// </summary>
    public static class TaskTypes
    {
        public const int Unspecified = (int)TaskType.Unspecified;
        public const int Dictation = (int)TaskType.Dictation;
        public const int Now = (int)TaskType.Now;
        public const int Group = (int)TaskType.Group;
        public const int Draft = (int)TaskType.Draft;
    }
}
