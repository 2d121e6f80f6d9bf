/*
 * ChangeDetected flags a change, and Commit returns a bool.
 */
namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface IRegenerationContext
    {
        void ChangeDetected();

        bool Commit();
    }
}
