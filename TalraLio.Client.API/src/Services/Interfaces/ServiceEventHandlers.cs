/*
 * Delegate types for service events: upload error handlers take event argument objects, folder
 * add, update and notification handlers pass folder lists, and deletions pass folder ids, each
 * with an update id.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public delegate void AttachmentUploadErrorHandler(object sender, AttachmentErrorEventArgument args);
    public delegate void FileUploadErrorHandler(object sender, FileUploadErrorEventArgument args);
    public delegate void FolderNotificationUpdatedHandler(object sender, IList<Folder> folder, Guid updateId);
    public delegate void FoldersAddedHandler(object sender, IList<Folder> folders, Guid updateId);
    public delegate void FoldersDeletedHandler(object sender, IList<Guid> folders, Guid updateId);
    public delegate void FoldersUpdatedHandler(object sender, IList<Folder> folders, Guid updateId);
}
