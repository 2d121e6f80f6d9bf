/*
 * A folders model exposing a user relationship editor, a batch launcher, and events at the start
 * and end of tree data updates.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IFoldersViewModel
    {
        IUserRelationshipEditorViewModel UserRelationshipEditor { get; }
        IBatchLauncherViewModel BatchLauncher { get; }

        event EventHandler TreeDataBeginUpdate;
        event EventHandler TreeDataEndUpdate;
    }
}
