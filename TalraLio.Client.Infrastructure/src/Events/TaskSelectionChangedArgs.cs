/*
 * Prism event telling subscribers which task actions are currently allowed, through five Can
 * flags. It also carries tooltip strings for the split, recall and unlock actions only, with none
 * for delete or cancel.
 */
using TalraLio.Client.Infrastructure.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class TaskSelectionChangedArgs
    {
        public bool CanUnlockTask { get; set; }
        public bool CanRecallTask { get; set; }
        public bool CanDeleteTask { get; set; }
        public bool CanSplitTask { get; set; }
        public bool CanCancelOutboxTask { get; set; }
        public string SplitTaskToolTip { get; set; }
        public string RecallTaskToolTip { get; set; }
        public string UnlockTaskToolTip { get; set; }
    }

    public class TaskSelectionChanged : PubSubEvent<TaskSelectionChangedArgs>
    {
    }
}
