using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Represents a mapping of <see cref="Folder"/>s to <see cref="IFolderNode"/>s 
    /// as keys and values respectively.
    /// </summary>
    public interface IFolderMap : IDictionary<Guid, IFolderNode>
    {
        /// <summary>
        /// Add a child node to the tree.
        /// </summary>
        /// <param name="parentId">parent ID</param>
        /// <param name="node">child node</param>
        /// <returns>success</returns>
        bool AddChild(Guid parentId, IFolderNode node);

        /// <summary>
        /// Remove a child node from the tree.
        /// </summary>
        /// <param name="parentId">parent ID</param>
        /// <param name="node">child node</param>
        /// <returns>success</returns>
        bool RemoveChild(Guid parentId, IFolderNode node);

        /// <summary>
        /// Create a new node from the specified folder.
        /// </summary>
        /// <param name="folder">folder</param>
        /// <returns>node</returns>
        IFolderNode NewNode(Folder folder);

        /// <summary>
        /// Move a folder node anywhere in the tree.
        /// </summary>
        /// <param name="newParentId">new parent ID</param>
        /// <param name="folderNode">folder node</param>
        /// <returns>success</returns>
        bool MoveNode(Guid newParentId, IFolderNode folderNode);

        /// <summary>
        /// Regenerate the map for the specified collection of folders. This will completely
        /// destroy the existing map and build a new tree from the folders.
        /// </summary>
        /// <param name="folders">folders</param>
        void Regenerate(IEnumerable<Folder> folders);

        /// <summary>
        /// Gets a node with the specified id.
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>node</returns>
        IFolderNode NodeWithId(Guid id);
    }
}
