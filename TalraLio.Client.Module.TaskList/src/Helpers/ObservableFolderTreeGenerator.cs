/*
 * Rebuilds an observable folder tree from a folder structure by walking each root folder
 * depth-first and adding every folder before its children, so a parent is already in the tree when
 * its children arrive. Change notifications are paused for the whole rebuild, and the selection is
 * checked once the tree is complete.
 */
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class ObservableFolderTreeGenerator : IObservableFolderTreeGenerator
    {
        public void Regenerate(IObservableFolderTree tree, IFolderStructure folderStructure)
        {
            // Supress updates notification until we've finished populating the tree.
            tree.PauseUpdates();

            tree.Clear();

            // Only root folders are sorted by Order; child folders keep the order GetChildFolders
            // returns.
            foreach (var rootFolder in folderStructure.GetRootFolders().OrderBy(x => x.Order))
            {
                ProcessNode(rootFolder, null, folderStructure, tree);
            }

            tree.VerifySelection();

            tree.ResumeUpdates();
        }

        private static void ProcessNode(Folder folder, Folder parent, IFolderStructure structure, IObservableFolderTree tree)
        {
            if (parent != null)
            {
                // The parent from the walk overwrites whatever ParentId the folder carried.
                folder.ParentId = parent.Id;
            }

            // Hidden folders always need to be expanded
            // in order to find their children.
            if (!folder.Visible)
            {
                folder.IsExpanded = true;
            }

            tree.AddFolder(folder);

            // Assign the parent for the next iteration
            parent = folder;

            if (folder.Id == WellKnownGuids.SecsFolder)
            {
                folder.Order = -1;
            }

            // A folder with no node in the structure ends its branch here.
            var local = structure.Get(folder.Id);
            if (local != null)
            {
                foreach (var child in local.GetChildFolders())
                {
                    ProcessNode(child, parent, structure, tree);
                }
            }
        }
    }
}
