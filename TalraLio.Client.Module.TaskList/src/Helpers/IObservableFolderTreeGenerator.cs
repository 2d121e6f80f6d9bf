/*
 * Rebuilds an observable folder tree from a folder structure that is passed in separately.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface IObservableFolderTreeGenerator
    {
        void Regenerate(IObservableFolderTree tree, IFolderStructure folderStructure);
    }
}
