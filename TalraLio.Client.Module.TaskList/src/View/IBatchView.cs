/*
 * A Prism interaction-aware batch view whose folder Guid can only be set.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Module.TaskList.View
{
    public interface IBatchView : IInteractionRequestAware
    {
        Guid FolderId { set; }
    }
}
