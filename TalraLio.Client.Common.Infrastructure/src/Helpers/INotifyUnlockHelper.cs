using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Warns the user when the task the user has open is unlocked by someone else.
    /// </summary>
    public interface INotifyUnlockHelper
    {
        void OnTasksUpdated(Guid currentTaskId, Guid? currentlyLockedBy, Guid? currentStatus, IList<Model.Task> tasksUpdated,
            Action<INotification> callback);
    }
}
