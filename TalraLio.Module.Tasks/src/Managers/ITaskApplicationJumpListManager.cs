/*
 * Receives whether voice and now tasks can currently be created.
 */
namespace TalraLio.Module.Tasks.Managers
{
    public interface ITaskApplicationJumpListManager
    {
        void CanCreateTask(bool voice, bool now);
    }
}
