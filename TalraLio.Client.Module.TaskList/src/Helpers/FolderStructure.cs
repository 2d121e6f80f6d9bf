using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class FolderStructure : Collection<IFolderNode>, IFolderStructure
    {
        private readonly IFolderMap _folderMap;

        public FolderStructure(IFolderMap folderMap)
        {
            _folderMap = folderMap;
        }

        public void Populate(IEnumerable<Folder> folders)
        {
            Clear();

            foreach (var folder in folders)
            {
                Create(folder);
            }
        }

        protected override void ClearItems()
        {
            _folderMap.Clear();
            base.ClearItems();
        }

        public IFolderNode Get(Guid id)
        {
            return _folderMap.NodeWithId(id);
        }

        /// <summary>
        /// Folders may arrive in any order: a node whose parent is not mapped yet sits at the root
        /// until its parent is created, then is moved under it.
        /// </summary>
        public IFolderNode Create(Folder folder)
        {
            var newNode = _folderMap.NewNode(folder);

            // An empty ParentId always makes the node a root.
            var parentExists = folder.ParentId != Guid.Empty &&
                               _folderMap.AddChild(folder.ParentId, newNode);

            if (!parentExists)
            {
                // The parent isn't found, add this node as
                // a child of the tree root.
                Add(newNode);
            }

            // Copied with ToArray because the loop removes items from this collection.
            var children = this.Where(x => x.ParentId == folder.Id).ToArray();
            foreach (var child in children)
            {
                // This node has children waiting on it
                // so found them and assign for recursion.
                newNode.AddChild(child);

                // Remove them from the base node, since
                // they are already children of newNode
                // and leave them in memory.
                Remove(child);
            }

            return newNode;
        }

        public void MoveToParent(Guid parentId, IFolderNode node)
        {
            var parentExists = _folderMap.MoveNode(parentId, node);

            // A node leaving the root must not stay listed there.
            Remove(node);

            if (!parentExists)
            {
                // The parent isn't found, add this node as
                // a child of the tree root.
                Add(node);
            }
        }

        /// <summary>
        /// Removes the node from the map and from the roots if it is one; its child nodes are not
        /// removed here.
        /// </summary>
        public void Delete(IFolderNode node)
        {
            RemoveFromMap(node);

            if (Contains(node))
            {
                Remove(node);
            }
        }

        private void RemoveFromMap(IFolderNode node)
        {
            _folderMap.RemoveChild(node.ParentId, node);
            _folderMap.Remove(node.Id);
        }

        public IEnumerable<Folder> GetRootFolders()
        {
            return this.Select(x => x.Folder);
        }
    }
}
