/*
 * One folder hierarchy node: its Guid, a settable parent Guid, the folder model, and calls to add,
 * remove and list child folders.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface IFolderNode
    {
        Guid Id { get; }
        Guid ParentId { get; set; }
        Folder Folder { get; set; }

        void RemoveChild(IFolderNode folderNode);
        void AddChild(IFolderNode folderNode);
        IEnumerable<Folder> GetChildFolders();
    }
}
