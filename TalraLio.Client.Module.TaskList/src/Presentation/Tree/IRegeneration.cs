/*
 * Exposes a single Regenerate call that takes no arguments and returns no result.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface IRegeneration
    {
        void Regenerate();
    }
}
