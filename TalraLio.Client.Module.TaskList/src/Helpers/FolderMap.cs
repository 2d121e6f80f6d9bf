/*
 * Keeps every folder tree node in a dictionary keyed by its Id, so a parent can be found by Guid
 * without walking the tree. Regenerate rebuilds the whole set from folders, and AddChild,
 * RemoveChild and MoveNode attach or detach nodes under parents looked up by Id.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class FolderMap : Dictionary<Guid, IFolderNode>, IFolderMap
    {
        public bool AddChild(Guid parentId, IFolderNode node)
        {
            if (ContainsKey(parentId))
            {
                this[parentId].AddChild(node);
                return true;
            }

            return false;
        }

        public bool RemoveChild(Guid parentId, IFolderNode node)
        {
            if (ContainsKey(parentId))
            {
                NodeWithId(parentId).RemoveChild(node);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clearing first means no nodes from an earlier load remain; two nodes with the same Id
        /// would make Dictionary.Add throw.
        /// </summary>
        public void Regenerate(IEnumerable<Folder> folders)
        {
            Clear();
            foreach (Folder folder in folders)
            {
                NewNode(folder);
            }
        }

        public IFolderNode NodeWithId(Guid id)
        {
            return ContainsKey(id) ? this[id] : null;
        }

        public IFolderNode NewNode(Folder folder)
        {
            FolderNode fn = new FolderNode(folder);
            Add(fn.Id, fn);
            return fn;
        }

        /// <summary>
        /// If the new parent is unknown, the node is still removed from its old parent and false is
        /// returned, which leaves it detached.
        /// </summary>
        public bool MoveNode(Guid newParentId, IFolderNode folderNode)
        {
            RemoveChild(folderNode.ParentId, folderNode);
            return AddChild(newParentId, folderNode);
        }
    }
}
