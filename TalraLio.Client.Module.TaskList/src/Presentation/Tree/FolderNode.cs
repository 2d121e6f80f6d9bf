/*
 * Wraps a Folder as a tree node. The node exposes the folder's Id and ParentId and keeps a list of
 * child nodes.
 */
namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    using API.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FolderNode : IFolderNode
    {
        private readonly List<IFolderNode> _children;

        public FolderNode(Folder folder)
        {
            if (folder == null)
                throw new ArgumentNullException("folder");

            Folder = folder;
            _children = new List<IFolderNode>();
        }

        public Guid Id { get { return Folder.Id; } }

        /// <summary>
        /// Setting ParentId writes straight into the wrapped Folder and leaves this node's child
        /// list unchanged.
        /// </summary>
        public Guid ParentId
        {
            get { return Folder.ParentId; }
            set { Folder.ParentId = value; }
        }

        public Folder Folder { get; set; }

        public void RemoveChild(IFolderNode folderNode)
        {
            // Removal uses the list's default equality, not the Id match that AddChild uses.
            _children.Remove(folderNode);
        }

        public void AddChild(IFolderNode folderNode)
        {
            // Children are unique by Id. Adding a node whose Id is already present drops the old
            // node and appends the new one at the end.
            var existing = _children.FirstOrDefault(x => x.Id == folderNode.Id);
            if (existing != null)
            {
                _children.Remove(existing);
            }

            _children.Add(folderNode);
        }

        /// <summary>
        /// This is a deferred query, so enumerating it reflects the child list at the time it is
        /// read.
        /// </summary>
        public IEnumerable<Folder> GetChildFolders()
        {
            return _children.Select(x => x.Folder);
        }
    }
}
