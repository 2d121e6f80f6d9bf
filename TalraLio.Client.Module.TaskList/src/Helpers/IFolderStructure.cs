/*
 * Declares a collection of folder nodes that is filled from folder models, looked up by Guid, and
 * reshaped by creating, reparenting and deleting nodes.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using System;
using System.Collections.Generic;
namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface IFolderStructure : ICollection<IFolderNode>
    {
        IEnumerable<Folder> GetRootFolders();
        void Populate(IEnumerable<Folder> folders);
        IFolderNode Get(Guid id);
        IFolderNode Create(Folder folder);
        void MoveToParent(Guid parentId, IFolderNode node);
        void Delete(IFolderNode node);
    }
}
